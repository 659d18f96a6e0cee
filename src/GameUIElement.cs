/*
 * Shows or hides one tagged UI element by passing a visibility flag to any StorageButtons and
 * UIObject components on the same object. A non-immediate change on an active object holds a
 * shared lock for one second. When the object is re-enabled, the last requested visibility is
 * applied again at once, without animation or locking.
 */
using System.Collections;
using UnityEngine;
using President;
using President.Views;
using President.Game;

public class GameUIElement : MonoBehaviour
{
	public enum Behaviour
	{
		NONE = 0,
		BTN_BUILD = 1,
		BTN_MISSION = 2,
		BTN_ITEM = 4,
		BTN_EDIT = 5,
		BTN_CONFIG = 6,
		STORAGE = 7,
		STATUS = 8,
		COIN = 9,
		GOLD = 10,
		PEOPLE = 11,
		BTN_PRESENT = 12,
		ELECTRICITY = 13,
		WATER = 14,

		BTN_RESULT_BACK = 15,
		BTN_MAP = 16,
		PVP_INFO = 17,
		BTN_BUYOUT_VIEW = 18,
		PVP_LOG = 19,
		BUILDING_INFO_RELEASE = 20,
		BTN_VIEW = 21,
		BUYOUT_WINDOW = 22,

		BTN_SLIDE = 23,
		MULTI_STORAGE = 24,
		MULTI_PLACEMENT = 25,

		BTN_PVP = 27,
		ACTIVESKILL_WINDOW = 28,
		PVP_TIME = 29,

		BTN_HOME = 30,
		BCOIN = 31,

		BTN_FOLLOW = 32,
		BTN_UNFOLLOW = 33,
		CHAT_WINDOW = 34,
		MODE_MOVE = 35,
		BTN_PICTURE = 36,
		THANK_YOU = 37,
		MODE_EDIT = 38,
		BTN_CAMERA = 39,
		EXTEND = 40,

		BTN_HELP_PVP = 41,

		ATTACK_ELEMENTS = 42,
		BTN_ATTACK = 43,

		END
	}

	[SerializeField]
	private Behaviour m_behaviour = Behaviour.NONE;
	public Behaviour behaviour { get { return m_behaviour; } }

	/// <summary>
	/// Last requested visibility; it starts false, so an element enabled before any Process call is
	/// closed.
	/// </summary>
	private bool m_visible = false;

	public static Locker AnimatingLock { get { return PanelManager.Instance.ElementAnimatingLock; } }

	private void OnEnable()
	{
		Process(m_visible, true);
	}

	public void Process(bool visible)
	{
		Process(visible, false);
	}

	public void Process(bool visible, bool immediate)
	{
		if (!immediate && gameObject.activeInHierarchy)
		{
			// The coroutine runs on PanelManager, not on this object, so the unlock still happens
			// if this object is disabled within the second.
			PanelManager.Instance.StartCoroutine(LockAnimating());
		}

		m_visible = visible;
		StorageButtons storage_buttons = GetComponent<StorageButtons>();
		if (storage_buttons != null)
		{
			if (visible)
			{
				storage_buttons.Show(immediate, true);
			}
			else
			{
				storage_buttons.Hide(immediate);
			}
		}

		UIObject ui = GetComponent<UIObject>();
		if (ui != null)
		{
			if (visible)
			{
				ui.Open(immediate);
			}
			else
			{
				ui.Close(immediate);
			}
		}
	}

	private IEnumerator LockAnimating()
	{
        AnimatingLock.Lock();
		
		yield return new WaitForSeconds(1.0f);

        AnimatingLock.Unlock();
    }
}
