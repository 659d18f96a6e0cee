/*
 * Tutorial step that swaps the displayed sprite of the first building matching its matcher. The
 * def derives a sprite name from the serialized sprite type, the building's rotation and
 * BuildingModel.isLower. That name selects both a prefab in the BuildingBase bundle and a material
 * in the BuildingMaterial bundle.
 */
using UnityEngine;
using President.Tutorial.Defs;
using President.Models;
using President.Grid;
using System.Linq;

namespace President.Tutorial.Defs
{
	[SubClassAttribute(TutorialInstructionType.BUILD_GENERATE_SPRITE_CHANGE)]
	[DescribeAttribute("建物/指定した生産建物画像を変更する")]
	public class BuildingSpriteInstruction : TutorialInstruction
	{
		[SerializableField("matcher")]
		BuildingMatcher m_matcher;

		[SerializableField("spriteType")]
		string m_type;

		public override void Execute (TutorialController controller)
		{
			Building building = facade.buildings.First(x => m_matcher.Match(x.buildingModel));
			string spriteName = building.buildingModel.def.GetGenerateBuildingSpriteName(m_type,building.buildingModel.rotation,BuildingModel.isLower);

			AssetLocation prefabLocation = AssetLocation.PrefabBundle("BuildingBase",spriteName);
			AssetLocation materialLocation = AssetLocation.MaterialBundle("BuildingMaterial",spriteName);
			building.sprite.ChangeSprite(prefabLocation,materialLocation);
		}
	}
}
