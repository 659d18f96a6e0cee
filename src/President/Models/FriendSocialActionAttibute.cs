/*
 * Attribute that marks an action class and holds one boolean flag, false by default.
 */
using System;

namespace President.Models
{
	public class FriendSocialActionAttibute : Attribute
	{
		public bool isLocalActionForMe;
		public FriendSocialActionAttibute(bool isLocalActionForMe = false)
		{
			this.isLocalActionForMe = isLocalActionForMe;
		}
	}
}
