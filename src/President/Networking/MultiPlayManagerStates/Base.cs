/*
 * Default state for the manager's state machine: not working, no stream, and no-op hooks that
 * concrete states override.
 */
using UnityEngine;
using President.Models;
using President.Models.Apis;

namespace President.Networking.MultiPlayManagerStates
{
	[DestroyableState]
	public class Base : State<MultiPlayManager>
	{
		public virtual bool isWorking {
			get {
				return false;
			}
		}
		
		public virtual MsgStream stream {
			get {
				return null;
			}
		}
		
		public virtual void OnChangeState (bool used)
		{
		}
		
		public virtual void SetCancel ()
		{
		}
	}
}
