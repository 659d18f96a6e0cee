/*
 * Holds the lobby's user list, rebuilt as new UserViewModel rows from an area or a given set of
 * users and marked dirty each time.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.ViewModels
{
	public class LobbyViewModel : BasicViewModel
	{
		public List<UserViewModel> users{ get; private set; }
		
		public void Apply( MultiAreaModel area )
		{
			ApplyUsers( area.users );
			SetDirty();
		}

		public void ApplyUsers( IEnumerable<UserModel> users )
		{
			this.users = (
				from x in users
				select new UserViewModel( x )
			).ToList();
            SetDirty();
		}
		
		/// <summary>
		/// Wraps a single user so the list shows only that user.
		/// </summary>
		public void ApplyUser( UserModel user )
		{
			List<UserModel> users = new List<UserModel>();
			users.Add( user );
			
			ApplyUsers( users );
		}
		
		public event Command OnFriendList = () => {};
	}
}
