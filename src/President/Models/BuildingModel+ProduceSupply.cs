/*
 * Exposes the definition's supplier range as the building's supply distance.
 */
using President.Models.Skills;

namespace President.Models
{
	public partial class BuildingModel
	{
		/// <summary>
		/// ビルの効果範囲
		/// </summary>
		public int supplyingDistance {
			get {
				return def.supplierRange;
			}
		}
	}
}
