/*
 * Arrow target on a game UI element that accepts arrow-on-UI instructions naming its configured
 * target type. Friend, follow, inspection, gift and unlisted targets always show. Build, map and
 * mission targets show only while the game UI is unlocked and the element is open. Complete-now,
 * buyout and produce targets show only while their animated button group is fully shown.
 */
namespace President.Tutorial
{
	using UnityEngine;
	using President.Tutorial.Defs;
	using President.UI;

	public class UIArrowReceipter : TutorialArrowReceipter
	{
		
		[SerializeField]
		private TutorialUIType m_target;
		
		public override bool Match (ArrowInstruction inst)
		{
			var i = inst as ArrowOnUIInstruction;
			return (null != i && m_target == i.target);
		}
		
		public override bool ShouldShow ()
		{
			bool show;
			switch (m_target) {
				case TutorialUIType.FRIEND:
				case TutorialUIType.FRIEND_SEARCH:
				case TutorialUIType.FOLLOW:
				case TutorialUIType.INSPECTION:
				case TutorialUIType.GIFT:
					show = true;
					break;

				case TutorialUIType.BUILD:
				case TutorialUIType.MAP:
				case TutorialUIType.MISSION:
					show = ! GameUI.Instance.IsLocked () && GetComponent<UIObject> ().isOpened;
					break;

				case TutorialUIType.COMPLETE_NOW:
				case TutorialUIType.BUYOUT:
				case TutorialUIType.PRODUCT_PRODUCE:
					show = GetComponent<AnimatedButton> ().parent.state == AnimatedButtons.State.COMPLETE_SHOW;
					break;

				default:
					show = true;
					break;
			}
			return show;
		}
	}

}
