/*
 * Root building model: the SuperClass attribute reads the string "type" field to pick a subclass,
 * and both constructors only forward to ModelBase.
 */
using System;
using UnityEngine;
namespace President.Models
{
[SuperClass(typeof(BuildingType), "type", SuperClassAttribute.Type.STRING)]
public class BaseBuildingModel : ModelBase
{
	//--------------------------------------------------------------------------
	// constructors
	//--------------------------------------------------------------------------
	public BaseBuildingModel() : base() {}
	public BaseBuildingModel(string hash) : base(hash) {}
}

}
