/*
 * Inherits the logger, facade and camera accessors from StaffEventHandler and adds nothing of its
 * own.
 */
using President;
using President.Models;
using UnityEngine;

namespace President.Grid
{
	
	public class StaffEffectController : StaffEventHandler
	{

	}
}
