using UnityEngine;

namespace President.Models
{
	/// <summary>
	/// Settings kept as one record. common holds the colours the resource badges are drawn in
	/// (ShootingResourceViewModel); this version's masters hold no such record, so
	/// Def&lt;MasterDef&gt;.Get() gives these defaults.
	/// </summary>
	public class MasterDef : Def<MasterDef>
	{
		public CommonSettings common = new CommonSettings();

		public class CommonSettings
		{
			public Color coinColor = Color.white;
			public Color goldColor = Color.white;
			public Color battlePointColor = Color.white;
			public Color developPointColor = Color.white;
		}
	}
}
