using City;
using President;
using President.Collections;
using President.Effects;
using President.Manager;
using President.Models;
using SGF.Core.Unity;
using UnityEngine;

namespace President.Grid
{
	using City.City.Building.Xml;
	using City.City.Cat;
	using City.City.Staff;
	
	/// <summary>
	/// A staff event handler that adds no members of its own.
	/// </summary>
	public class StaffEffectController : StaffEventHandler
	{

	}
}
