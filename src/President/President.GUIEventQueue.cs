/*
 * Queues GUI events and runs them one at a time, keeping input locked while one runs. Each Update
 * first clears a finished event. Then, if nothing is running and no panel is showing, it takes the
 * first queued event this queue's filter permits, locks grid input and the UI, executes the event
 * and removes it. A delayed event shows a panel after a delay and finishes when that panel hides.
 * A timed event calls an action and finishes after a fixed duration. Finishing unlocks input and
 * runs the event's callback.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using President.Grid;
using President.Views;
using Core;

namespace President{
	public class GUIEventQueue : SingletonBehaviour<GUIEventQueue>, IFilterable {
		#region internal classes
		private abstract class PendingEvent{
			public abstract void Execute();
			public Action callback{ get; protected set; }
			public bool finished{ get; private set; }
			public FilterLevel permmison { get; protected set; }
			
			/// <summary>
			/// Only marks the event done. The queue clears m_executing on its next Update, so an
			/// event enqueued from the callback cannot start within the same frame.
			/// </summary>
			protected void Finish(){
				finished = true;
				SingletonBehaviour<GridInput>.Instance.Unlock();
				GameUI.Instance.Unlock();
				callback.Invoke();
			}
		}
		
		private class DelayedEvent : PendingEvent{
			public DelayedEvent (Func<Panel> show, Action callback, FilterLevel permissionLevel, float delay){
				this.show = show;
				this.callback = callback;
				this.permmison = permissionLevel;
				this.delay = delay;
			}
			
			public Func<Panel> show{ get; private set; }
			public float delay { get; private set; }
			
			public override void Execute(){
				UnityUtils.InvokeAfterSeconds( SingletonBehaviour<GUIEventQueue>.Instance, delay, () => {
					var panel = show.Invoke();
					panel.PanelHided += Finish;
				});
			}
		}
		
		private class TimedEvent : PendingEvent{
			public TimedEvent( Action show, Action callback, float duration, FilterLevel permissionLevel ){
				this.show = show;
				this.callback = callback;
				this.duration = duration;
				permmison = permissionLevel;
			}
			
			public Action show{ get; private set; }
			public float duration { get; private set; }
			
			public override void Execute(){
				show.Invoke();
				UnityUtils.InvokeAfterSeconds( SingletonBehaviour<GUIEventQueue>.Instance, duration, () => Finish() );
			}
		}
		#endregion
		static Logger logger = new Logger( "president.gui_event_queue" );
		Filter IFilterable.filter => filter;
		public Filter filter = new Filter();
		
		List<PendingEvent> m_queue = new List<PendingEvent>();
		PendingEvent m_executing;
		
		#region public 
		/// <summary>
		/// True only when no running event exists and no queued event is currently permitted.
		/// Events the filter blocks do not count toward readiness.
		/// </summary>
		public bool isReadyForShow {
			get{
				if( !m_queue
					.Where( x => this.IsPermission( x.permmison ) )
					.Any() 
					&& m_executing == null ) return true;
				return false; 
			}
		}

		public void Enqueue( Func<Panel> show, Action callback, FilterLevel permissionLevel, float delay ){
			m_queue.Add( new DelayedEvent( show, callback, permissionLevel, delay ) );
		}
		
		public void Enqueue( Action show, Action callback, float duration, FilterLevel permissionLevel ){
			m_queue.Add( new TimedEvent( show, callback, duration, permissionLevel ) );
		}
		#endregion
		
		void Update(){
			if( m_executing != null
					&& m_executing.finished ){
				m_executing = null;
			}
			
			if( m_queue.Any() 
				&& m_executing == null
				&& !SingletonBehaviour<PanelManager>.Instance.IsShowing){

				// Events the filter does not permit stay in the queue, so later permitted events
				// can run ahead of them.
				m_executing = m_queue
					.Where( x => this.IsPermission( x.permmison ) )
					.FirstOrDefault();
				
				if( m_executing != null ){
					SingletonBehaviour<GridInput>.Instance.Lock();
					GameUI.Instance.Lock();
					m_executing.Execute();
					m_queue.Remove( m_executing );
				}
				
			}
		}
	}
}
