/*
 * Parameterless request for the visitor list, answered with a UserVisitorMinListModel.
 */
namespace President.Models.Apis
{
	[Networking.EntryPoint("/users/visitor-list")]
	public class VisitorList : Networking.Api<UserVisitorMinListModel>
	{
	}
}
