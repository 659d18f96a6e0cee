/*
 * Base type for every action. Each instance gets a generated hash, serialized as actionHash, plus
 * prepared, executed, finished and synced flags. It also holds a status that leaves INITIALIZED
 * when Success, SuccessSync or FailSync runs, and any of these fires OnCompleteSync. OnComplete is
 * separate and fires only through NotifyFinish. A static list of weak references lets Dump log the
 * live actions.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President
{
	public class ActionBase
	{
		//for action serializer

		//==========================================================================================
		//-; hash
		[OptionalAttribute]
		[SerializableFieldAttribute("actionHash")]
		protected string ActionHash;


		public enum Status
		{
			INITIALIZED,
			SUCCEEDED,
			FAILED,
		}
		private Status m_state;
		protected static Logger logger = new Logger("action");
		System.Action<ActionBase> m_onCompleteSync;

		public enum Event
		{
			WaitForCompletePrepare,
			WaitForCompleteExecute
		}
		public ActionBase()
		{
			ActionHash = HashGenerator.defaultGenerator.Generate();

			// m_onCompleteSync has no initializer, so it is always null here. The no-op delegate
			// lets Success, SuccessSync and FailSync invoke it without a null check.
			if(m_onCompleteSync == null)
			{
				m_onCompleteSync = x => {};
			}
		}

		
		#region List of Actions
		
		static object lockRoot = new object();
		/// <summary>
		/// The list holds weak references, so registered actions can still be collected. All access
		/// goes through lockRoot.
		/// </summary>
		static List<WeakReference<ActionBase>> s_actions = new List<WeakReference<ActionBase>>();
		
		
		
		public static void Add(ActionBase action)
		{
			lock(lockRoot)
			{
				s_actions.Add(new WeakReference<ActionBase>(action));
			}
		}
		
		public static void Remove(ActionBase action)
		{
			lock(lockRoot)
			{
				// Rebuilding the list also drops entries whose targets were collected.
				s_actions = s_actions.Where(x => x.IsAlive && x.Target != action).ToList();
			}
		}
		
		public static void Dump()
		{
			Debug.Log("dump actions");
			lock(lockRoot)
			{
				foreach(var action in s_actions.Where(x => x.IsAlive))
				{
					Debug.Log(string.Format("{0}", action.Target));
				}
			}
		}
		#endregion
		
		
		//; for remote sync
		public bool isRemoteAction{ get; set; }
		
		
		//-; members
		public bool prepared{ get; protected set; }
		public bool executed{ get; protected set; }
		public bool finished{ get; protected set; }
		public bool synced{ get; protected set; }

		
		public event System.Action<ActionBase> OnComplete
		{
			// Adding and removing handlers are synchronized on the instance.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				completeHandlers += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				completeHandlers -= value;
			}
		}
		public event System.Action<ActionBase> OnCompleteSync
		{
			add
			{
				m_onCompleteSync += value;
				// A subscriber added after completion is called at once, so it cannot miss the
				// result.
				if(m_state != Status.INITIALIZED)
				{
					value(this);
				}
			}
			remove
			{
				m_onCompleteSync -= value;
			}
		}

		//-; properties accesors for serializable variables
		public string hash{ get{ return ActionHash; } }



		~ActionBase()
		{
		}



		[System.NonSerializedAttribute] System.Action<ActionBase> completeHandlers;
		
		public bool succeeded{ get{ return m_state == Status.SUCCEEDED; } }
		public bool failed{ get{ return m_state == Status.FAILED; } }

		public Status state{ get{ return m_state; } }



		public int requiredVersion
		{
			get
			{
				// The VersionAttribute is read from the runtime type, so a subclass's own
				// attribute counts. Without one the version is 1.
				var attr = GetType().GetAttribute<VersionAttribute>();
				if(attr != null) return attr.number;
				return 1;
			}
		}

		public virtual void Success()
		{
			m_state = Status.SUCCEEDED;
			m_onCompleteSync(this);
		}
		public virtual void SuccessSync()
		{
			m_state = Status.SUCCEEDED;
			m_onCompleteSync(this);
		}
		public virtual void FailSync()
		{
			m_state = Status.FAILED;
			m_onCompleteSync(this);
		}

		public Coroutine WaitForComplete()
		{
			// The coroutine runs on the ActionSender instance and checks once per frame until the
			// status leaves INITIALIZED.
			return (InjectableSingletonBehaviour<ActionSender, IActionSender>.Instance as MonoBehaviour).StartCoroutine(_WaitForComplete());
		}
		IEnumerator _WaitForComplete()
		{
			while(m_state == Status.INITIALIZED)
			{
				yield return 0;
			}
		}

		protected void NotifyFinish()
		{
			// Called from Finish in the generic subclass.
			Core.SafeInvokeExtensions.SafeInvoke(completeHandlers, this);
		}
	}

}
