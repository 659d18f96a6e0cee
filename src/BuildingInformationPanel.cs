/*
 * Information popup that fills its texts and icon in Awake from the building currently selected on
 * the grid. It must therefore be created while a selection exists.
 */
using UnityEngine;
using President.Models;

public class BuildingInformationPanel : Panel
{
	public TextMesh Name;
	public TextMesh Rank;
	public tk2dTextMesh People;
	public tk2dTextMesh Water;
	public tk2dTextMesh Electricity;
	public tk2dTextMesh Support;
	public tk2dSprite Image;
	public TextMesh Description;

	public void Awake()
	{
		var building = President.SingletonBehaviour<President.Grid.GridInput>.Instance.selectedBuilding.buildingModel;
		TextMeshUtility.SetText(Name, building.def.name.ToString(), string.Empty);

		People.text = _format(building.GetPeopleCapacity());
		Water.text = _format(building.GetWater());
		Electricity.text = _format(building.GetElectricity());
		Description.text = building.def.description;

		President.tk2dSpriteExtensions.SetSprite(Image, building.def.icon, false, 0f, false);
	}

	/// <summary>
	/// Writes the sign separately from the magnitude, truncated and zero-padded to four digits:
	/// 12.7 gives "+ 0012" and -3.5 gives "- 0003".
	/// </summary>
	private string _format(float value)
	{
		var s = string.Empty;

		if (value >= 0) {
			s = string.Format("+ {0:D4}", (int)value);
		} else {
			value = value * -1;
			s = string.Format("- {0:D4}", (int)value);
		}

		return s;
	}

	public void Close()
	{
		this.Hide();
	}

}
