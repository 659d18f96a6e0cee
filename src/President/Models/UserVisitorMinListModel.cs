/*
 * Response listing visitors as UserVisitorModel entries. The getter returns the stored list
 * itself, so changes to it affect this model.
 */
using System.Collections.Generic;

namespace President.Models
{
	public class UserVisitorMinListModel
	{
		[SerializableField("visitors")]
		protected List<UserVisitorModel> m_visitors;

		public List<UserVisitorModel> visitors {
			get {
				return m_visitors;
			}
		}
	}
}
