/*
 * Holds the building that a staff action is invoked for.
 */
using President.Models;

namespace President.Grid
{
	public class StaffInvocationContext
	{
		public BuildingModel building;
	}
}
