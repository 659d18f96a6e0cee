/*
 * Defines the abstract base for tutorial steps, whose concrete type is chosen from a string "type"
 * field as declared by the SuperClass attribute. A step runs through Execute with the controller,
 * may be waited on through Wait, and reaches the grid facade and input singletons through its
 * properties. WaitableInstruction gives steps an Execute that does nothing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;



namespace President.Tutorial.Defs {
	[SuperClass(typeof(TutorialInstructionType), "type", SuperClassAttribute.Type.STRING)]
	public abstract class TutorialInstruction {

		public System.Action suspend = null;
		public System.Action completed = null;

		protected static Logger logger = new Logger("tutorial");
		protected static FilterLevel permissionLevel = FilterLevel.LEVEL_2;

		public abstract void Execute(TutorialController controller);

		/// <summary>
		/// The default ends at once, so a step without an override does not hold up a caller that
		/// yields on it.
		/// </summary>
		public virtual IEnumerator Wait() {
			yield break;
		}

		public Grid.GridFacade  facade
		{
			get { return SingletonBehaviour< Grid.GridFacade >.Instance; }
		}
		public Grid.GridInput input
		{
			get { return SingletonBehaviour< Grid.GridInput >.Instance; }
		}
	}
	
	public abstract class WaitableInstruction : TutorialInstruction {

		public override void Execute(TutorialController controller) {
		}
	}
}
