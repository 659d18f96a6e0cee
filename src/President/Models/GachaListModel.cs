/*
 * Serialized wrapper holding the list of GachaModel entries read from the gachaMasterList key.
 */
using System.Collections.Generic;

namespace President.Models
{
	public class GachaListModel
	{
		[SerializableField ( "gachaMasterList" )]
		protected List<GachaModel> m_gachas = null;

		public List< GachaModel > gachas { get { return m_gachas; } }
	}
}
