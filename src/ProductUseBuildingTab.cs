/*
 * Shows a building's icon and name and, when Use runs, passes that building to OnUse if a callback
 * is set.
 */
using UnityEngine;
using President.Models;
using President.ViewModels;

public class ProductUseBuildingTab : MonoBehaviour {
	BuildingModel building;
	public BuildingModel Building{
		set{
			President.tk2dSpriteExtensions.SetSprite (BuildingImage,value.def.icon);
			TextMeshUtility.SetText(BuildingName,value.def.name);

			// Setting Building updates the sprite and label before storing it; the property has no
			// getter, so only Use reads the stored value.
			building = value;
		}
	}

	public System.Action<BuildingModel> OnUse;

	[SerializeField]
	private tk2dSprite BuildingImage;
	[SerializeField]
	private TextMesh BuildingName;


	void Use(){
		if(OnUse != null){
			OnUse(building);
		}
	}


}
