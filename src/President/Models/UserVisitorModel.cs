/*
 * One visitor entry, with a passport ID stored as XorInt and a flag for whether it is new. Both
 * are settable, so a caller can, for example, clear isNew locally.
 */
namespace President.Models
{
	public class UserVisitorModel
	{
		[SerializableField("targetPassportId", "VisitorのパスポートID")]
		protected XorInt m_passportId;
		
		[SerializableField("isNew", "まだ見たことないかどうか")]
		protected bool m_isNew;
		
		public int passportId {
			get {
				return m_passportId;
			}
			set {
				m_passportId = value;
			}
		}
		
		public bool isNew {
			get {
				return m_isNew;
			}
			set {
				m_isNew = value;
			}
		}
	}
}
