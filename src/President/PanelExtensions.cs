/*
 * Lets any Panel read the grid facade's current user, which is the same for every panel.
 */
using UnityEngine;
using President.Models;

namespace President {
	public static class PanelExtensions {
		
		public static UserModel GetCurrentUser (this Panel panel) {
			return SingletonBehaviour<Grid.GridFacade>.Instance.currentUser;
		}
	}
}
