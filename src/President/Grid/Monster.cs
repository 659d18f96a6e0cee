/*
 * Grid element that shows a moving happening: it takes position and angle from a
 * MoveHappeningModel, drives an Animator from the model's events and repositions itself every
 * frame unless the model is attacking. Initialize must run before Update, since Update and pos
 * read the model it stores.
 */
using UnityEngine;
using President.Models;

namespace President.Grid
{
	public class Monster : Element
	{
		MoveHappeningModel m_model;
		
		public MoveHappeningModel monster { get { return m_model; } }
		
		public GridFacade facade { get { return SingletonBehaviour<GridFacade>.Instance; } }
		
		/// <summary>
		/// Fetched on first use and cached; Unity's null test fetches it again if the component has
		/// been destroyed.
		/// </summary>
		private Animator m_anim;
		public Animator anim {
			get{
				if(!m_anim){
					m_anim = this.GetComponent<Animator>();
				}
				return m_anim;
			}
		}
		public override Vector2 pos {
			get {
				return m_model.pos;
			}
		}
		
		public override GridLayer layer {
			get {
				return GridLayer.BUILDING;
			}
		}
		
		public override float zOffset {
			get {
				return -10f;
			}
		}
		
		public void Initialize( MoveHappeningModel model ){
			m_model = model;
			m_model.OnEvent += EventHandler;
			Rotate();
			// The attack flag is copied into the Animator only here, not on later events.
			anim.SetBool("isAttack", m_model.isAttack);
			anim.Play("idle");
		}

		void EventHandler (MoveHappeningModel.Event evt)
		{
			// Maps each model event to an animation: clips play at once, while BEAT and DAMAGE
			// fire triggers for the Animator's own transitions; NONE, PASS and REMOVE change
			// nothing.
			switch (evt.type) {
			case MoveHappeningModel.EventType.ATTACK:
				anim.Play("idle");
				break;
			case MoveHappeningModel.EventType.BEAT:
				anim.SetTrigger("dead");
				break;
			case MoveHappeningModel.EventType.CREATE:
				anim.Play("walk");
				break;
			case MoveHappeningModel.EventType.DAMAGE:
				anim.SetTrigger("damage");
				break;
			case MoveHappeningModel.EventType.DESTRUCTION:
				anim.Play("attack");
				break;
			case MoveHappeningModel.EventType.LEFT:
				anim.Play("walk");
				break;
			case MoveHappeningModel.EventType.MOVE:
				anim.Play("walk_slow");
				break;
			case MoveHappeningModel.EventType.NONE:
				break;
			case MoveHappeningModel.EventType.PASS:
				break;
			case MoveHappeningModel.EventType.REMOVE:
				break;
			default:
				break;
			}
		}
		
		void Update () {
			// While attacking, the monster stays put instead of following pos.
			if(!m_model.isAttack){
				Reposition();
			}
		}
		
		public void Rotate () {
			// Transform.Rotate adds to the current rotation, so each call turns the monster by the
			// model angle again.
			this.transform.Rotate( m_model.angle );
		}
	}	
}
