/*
 * Tutorial steps that act on a mob chosen by a serialized definition reference. The base class
 * resolves that reference and finds the live grid mob whose definition matches it. The ADD_MOB
 * step spawns a mob of that definition at a building in Execute. Wait runs afterwards and, when
 * animation is enabled, plays the active Animation components under the new mob's message object.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using President.Grid;
using President.Models;
using President.Models.Defs;
using Grd = President.Grid;

namespace President.Tutorial.Defs
{
    public class MobInstruction : TutorialInstruction
    {
        /// <summary>
        /// Optional, so it may be unset; def then returns null instead of dereferencing it.
        /// </summary>
        [SerializableField("mobId")]
        [Optional]
        protected Def<MobDef>.Ref m_mob;

		public MobInstruction()
		{
		}

	    public MobDef def {
	        get { return m_mob == null ? null : m_mob.Value; }
	    }

        public Grd.Mob mob
        {
            get
            {
                // Searches the controller's current mobs on every read and returns the first one
                // with an equal definition, or null when none matches.
                return Singleton<MobController>.Current.mobs.FirstOrDefault(x => x.def == this.def);
            }
        }

	    public override void Execute(TutorialController controller)
		{
		}
    }

    [SubClass(TutorialInstructionType.ADD_MOB)]
    [DescribeAttribute("モブ/モブ出現")]
    public class AddMobInstruction : MobInstruction
    {
        [SerializableField("start")]
        BuildingMatcher m_matcher;

        [SerializableField("animate", "メッセージをアニメーションさせる")]
        bool m_animate;
        
        public AddMobInstruction()
        {
        }
        
        public override void Execute(TutorialController controller)
        {
            // Uses the first grid building that the matcher accepts. If none match, it falls back
            // to the first building overall, and First() throws when the grid has no buildings.
            var bld = SingletonBehaviour<GridFacade>.Instance.buildings.FirstOrDefault(x => {
                return m_matcher.Match(x.buildingModel);

            });
            if (bld == null)
            {
                bld = SingletonBehaviour<GridFacade>.Instance.buildings.First();
            }

            Singleton<MobController>.Current.AddMob(new List<MobDef> { this.def }, bld.buildingModel);
        }

        public override IEnumerator Wait()
        {
            if (m_animate)
            {
                // Wait ends at once when no mob of this definition is present, for example if
                // Execute did not spawn one.
                if (mob == null) { yield break; }
                if (mob.mobMessage != null) {
                    var animation = mob.mobMessage.GetComponentsInChildren<UnityEngine.Animation>();
                    for (int i = 0; i < animation.Length; i++) {
                        var animate = animation[i];
                        // Only animations on active objects are started; inactive children are
                        // skipped.
                        if (animate.gameObject.activeSelf) {
                            animate.Play();
                        }
                    }
                }
            }
        }
    } //AddMobInstruction

}
