/*
 * Drives a chat panel: it shows the message log, takes typed text, emoticons or numbered
 * templates, and sends each one as a friend message. Awake binds a placeholder view model, and
 * SetSession later replaces both the log and template view models and hooks the tab and icon
 * events. Update polls the software keyboard and outside touches. Incoming messages and typing
 * placeholders go through UpdateMessage, BeginWriteMessage and EndWriteMessage, each of which
 * resizes the window. Every send path first writes the outgoing text into m_inputTextMesh and then
 * calls SendMessage, which reads and clears it.
 */
using System.Linq;
using UnityEngine;
using Core;
using President.Models;

/// <summary>
/// 通信メッセージ入力パネルコンポーネント
/// </summary>
public class FriendMessageLog : MonoBehaviour
{
	//-----------------------------------------------
	// Serialize fields.
	//-----------------------------------------------

	private const int MAX_TEXTLENGTH = 100;

	/// <summary>
	/// Text shown in the input form; it doubles as the outgoing message buffer read by SendMessage.
	/// </summary>
	[SerializeField]
	private TextMesh m_inputTextMesh;

	[SerializeField]
	protected GameObject m_trans;

	[SerializeField]
	protected President.Binders.BindingContext m_messageLog;

	/// <summary>
	/// 移動時の補間処理の種類.
	/// </summary>
	[SerializeField]
	protected iTween.EaseType m_moveEaseType;

	/// <summary>
	/// 移動速度.
	/// </summary>
	[SerializeField]
	protected float m_moveSpeed;

	//-----------------------------------------------
	// Public properties.
	//-----------------------------------------------

	/// <summary>
	/// ViewModel.
	/// </summary>
	public President.ViewModels.FriendMessageLogViewModel viewModel
	{
		get
		{
			return m_viewModel;
		}
	}

	//-----------------------------------------------
	// Private properties.
	//-----------------------------------------------

	/// <summary>
	/// ViewModel.
	/// </summary>
	private President.ViewModels.FriendMessageLogViewModel m_viewModel;

	/// <summary>
	/// スクローラー
	/// </summary>
	[SerializeField]
	protected Scroller m_scroller;

	[SerializeField]
	protected GameObject m_chatTemplete;
	[SerializeField]
	protected President.Binders.BindingContext m_chatTemplateContext;
	/// <summary>
	/// Created fresh in OnEnable and again in SetSession; GetChat reads its current template.
	/// </summary>
	private President.ViewModels.ChatTemplateViewModel m_chatTemplateViewModel;

	/// <summary>
	/// True while the template panel is slid open; it gates _OnTemplate and the outside-touch check
	/// in Update.
	/// </summary>
	private bool isChatTemplateOpened = false;

	/// <summary>
	/// ソフトウェアキーボード.
	/// </summary>
	private TouchScreenKeyboard m_keyboard;
	/// <summary>
	/// 背景
	/// </summary>
	[SerializeField]
	private tk2dSlicedSprite bg;
	/// <summary>
	/// 入力ボタン
	/// </summary>
	[SerializeField]
	private tk2dSlicedSprite inputButton;
	/// <summary>
	/// 一番上のMask
	/// </summary>
	[SerializeField]
	private tk2dUIMask upMask;
	/// <summary>
	/// 一番下のMask
	/// </summary>
	[SerializeField]
	private tk2dUIMask bottomMask;
	/// <summary>
	/// スクロールエリア
	/// </summary>
	[SerializeField]
	private BoxCollider scrollCollider;
	/// <summary>
	/// Localized input prompt set in OnEnable; OnEnter compares against it so the prompt itself is
	/// never sent.
	/// </summary>
	private string defaultMessage;

	/// <summary>
	/// スクロール位置を返すデリゲート.
	/// </summary>
	private delegate float ScrollPositionProvider();

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected void Awake()
	{
		// Binds a log view model with no event handlers; SetSession swaps in the one that raises
		// OnTapIcon and the tab events.
		m_viewModel = new President.ViewModels.FriendMessageLogViewModel();
		m_messageLog.SetViewModel(m_viewModel);
	}

	public President.Models.Defs.ChatDef GetChat()
	{
		return m_chatTemplateViewModel.template;
	}

	/// <summary>
	/// OnEnable this instance.
	/// </summary>
	private void OnEnable()
	{
		// The prompt is looked up on every enable rather than once, and shown as the initial input
		// text.
		defaultMessage = GameString.GetString(Message.Common_msg.CHAT_REQUEST_INPUT);
		m_inputTextMesh.text = defaultMessage;

		m_chatTemplateViewModel = new President.ViewModels.ChatTemplateViewModel(false);
		m_chatTemplateContext.SetViewModel(m_chatTemplateViewModel);
	}

	/// <summary>
	/// OnDisable this instance.
	/// </summary>
	private void OnDisable()
	{
		// 後始末
		HideKeyboard();
	}

	public void SetSession(President.Models.Session session)
	{
		m_chatTemplateViewModel = new President.ViewModels.ChatTemplateViewModel(session.isMulti);
		m_chatTemplateContext.SetViewModel(m_chatTemplateViewModel);

		// In team play only messages from the current user or their team are kept; otherwise the
		// whole session log is shown.
		if (President.Models.Session.current.isTeamMulti)
		{
			var teamMessages = session.chatMessages.Where(x => President.Models.Session.current.user.IsSameUserOrTeam(x.user)).ToList();
			m_viewModel = new President.ViewModels.FriendMessageLogViewModel(teamMessages);
		}
		else
		{
			m_viewModel = new President.ViewModels.FriendMessageLogViewModel(session.chatMessages);
		}

		// Handlers are attached only to this new view model, so the Awake one never raises these
		// callbacks.
		m_viewModel.OnTapIcon += _OnTapIcon;
		m_viewModel.OnOpenTab += OnOpenTab;
		m_viewModel.OnCloseTab += OnCloseTab;

		m_messageLog.SetViewModel(m_viewModel);
	}

	/// <summary>
	/// Opening a tab in multiplayer with chat enabled calls CloseTemplate(false), which slides the
	/// panel to y 0 instead of hiding it.
	/// </summary>
	private void OnOpenTab()
	{
		if (President.Models.Session.current.isMulti && President.Models.Session.current.areaSetting.useChat)
		{
			CloseTemplate(false);
		}
	}

	/// <summary>
	/// Closing a tab passes forceHide, so the panel moves fully off to y -120.
	/// </summary>
	private void OnCloseTab()
	{
		if (President.Models.Session.current.isMulti && President.Models.Session.current.areaSetting.useChat)
		{
			CloseTemplate(true);
		}
	}

	/// <summary>
	/// The tapped object's name becomes an emoticon tag that is sent at once as a normal message.
	/// </summary>
	private void _OnTapIcon(object obj)
	{
		var go = (GameObject)obj;
		var name = go.name;
		m_inputTextMesh.SetText("<emoticon name=" + name + "/>");
		SendMessage();
		StretchWindowSize();
	}

	/// <summary>
	/// チャットに入力したとき.
	/// </summary>
	public void OnChatInput()
	{
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	protected void Update()
	{
		if (m_viewModel != null)
		{
			m_viewModel.Update(President.Models.Session.current.social);
			m_viewModel.CleanUpPlaceholder();
		}

		// m_keyboard is re-checked before each step because OnTextChange can call OnEnter, which
		// nulls it through HideKeyboard.
		if (m_keyboard != null)
		{
			if (m_keyboard.active)
			{
				OnTextChange(m_keyboard.text);
			}

			if (m_keyboard != null && m_keyboard.done)
			{
				OnEnter();
				return;
			}

			if (m_keyboard != null && m_keyboard.wasCanceled)
			{
				HideKeyboard();
			}
		}

		// While templates are open, a touch that starts on nothing, or on anything other than a
		// template button or the input form, closes the panel.
		if (isChatTemplateOpened)
		{
			var touches = President.InputManager.Instance.GetTouches();
			if (touches.Length > 0)
			{
				President.Touch touch = touches[0];
				if (touch.phase == TouchPhase.Began)
				{
					var ray = President.Views.UICamera.Instance.mainCamera.camera.ScreenPointToRay(touch.position.ToVector3());
					RaycastHit hit;
					if (Physics.Raycast(ray, out hit))
					{
						if (hit.collider.tag != "ChatTemplateButton" && hit.collider.gameObject.name != "Input Form")
						{
							CloseTemplate();
						}
					}
					else
					{
						CloseTemplate();
					}
				}
			}
		}
	}

	/// <summary>
	/// ウィンドウサイズを伸ばす
	/// </summary>
	private void StretchWindowSize()
	{
		// Background height becomes the screen height in local units minus 100, and the button,
		// masks and scroll collider are placed from half that height (H). Example with screen
		// height 1136 and scale 1: H is 518, so the button sits at 503, the top mask at 443 and
		// the bottom mask at -513. The collider is then centered at -35 with a height of 956,
		// spanning the gap between the two masks.
		var cameraS = GameUI.Instance.GUICamera.GetComponent<tk2dCamera>();
		var cameraSetting = cameraS.CameraSettings;
		var camerasSOrthographicSize = cameraSetting.orthographicSize;
		bg.dimensions = new Vector2(bg.dimensions.x, (cameraS.ScreenExtents.height / bg.scale.y) - 100f);
		var width = bg.dimensions.y * bg.scale.y / 2f - 15f;
		inputButton.transform.localPosition = new Vector3(inputButton.transform.localPosition.x, width,
				inputButton.transform.localPosition.z);
		var maskUpValue = bg.dimensions.y * bg.scale.y / 2f - 75f;
		upMask.transform.localPosition = new Vector3(upMask.transform.localPosition.x,
			maskUpValue,
			upMask.transform.localPosition.z);
		var maskBottomValue = bg.dimensions.y * bg.scale.y / 2f - 5f;
		bottomMask.transform.localPosition = new Vector3(bottomMask.transform.localPosition.x,
			-1.0f*maskBottomValue,
			bottomMask.transform.localPosition.z);
		scrollCollider.center = new Vector3(
			scrollCollider.center.x,
			((maskUpValue - -maskBottomValue)*0.5f) + -maskBottomValue,
			scrollCollider.center.z);
		scrollCollider.size = new Vector3(
			scrollCollider.size.x,
			Mathf.Abs(maskUpValue - -maskBottomValue),
			scrollCollider.size.z);
	}

	/// <summary>
	/// 確定.
	/// </summary>
	protected void OnEnter()
	{
		// Empty input or the untouched prompt restores the prompt and closes the keyboard without
		// sending.
		if (string.IsNullOrEmpty(m_inputTextMesh.text) || m_inputTextMesh.text.Equals(defaultMessage))
		{
			m_inputTextMesh.SetText(defaultMessage);
			HideKeyboard();
			return;
		}

		SendMessage();

		HideKeyboard();
	}

	private void SendMessage()
	{
		// Sends whatever the input mesh currently holds; the text mesh is then cleared, so callers
		// must set the text right before calling.
		SocialSendMessageExtensions.SendMessageToFriend(
			President.Models.Session.current.user,
			m_inputTextMesh.text,
			false
		);

		m_inputTextMesh.SetText(string.Empty);
	}

	/// <summary>
	/// メッセージが来たとき.
	/// </summary>
	public void UpdateMessage(string pName, string message, bool self, President.Grid.Visitor visitor, bool system)
	{
		// Repositioning first makes the near-last test below use the current layout.
		m_scroller.Reposition();

		// 現在最下部にいるか.
		bool isNearLast = m_scroller.IsPositionNearLast(50f);

		// The new message goes into a fresh social model holding only this one item, so Update
		// merges just that message.
		var social = new President.Models.FriendSocialModel();
		var messeage = new President.Models.FriendMessageModel(pName, message, self, visitor, false, system);

		social.messages.Insert(0, messeage);

		m_viewModel.Update(social);
		// The view follows to position 0 only if the user was already within 50 units of the
		// newest end before the message arrived.
		if (isNearLast && m_scroller.ObjectCount > 0)
		{
			MoveScrollToTop();
		}
		StretchWindowSize();
	}

	public void BeginWriteMessage(string pName, President.Grid.Visitor visitor)
	{
		// Placeholder message with "...." text and the placeholder flag set; EndWriteMessage
		// removes it by id.
		var messeage = new President.Models.FriendMessageModel(pName, "....", false, visitor, true, false);

		m_viewModel.AppendPlaceholder(messeage);
		StretchWindowSize();
	}

	public void EndWriteMessage(int id)
	{
		m_viewModel.RemovePlaceholder(id);
		StretchWindowSize();
	}

	public void Clear()
	{
		if (m_viewModel != null)
		{
			m_viewModel.Clear();
		}
	}

	/// <summary>
	/// スクロールの移動.
	/// </summary>
	/// <returns>The scroll delayed.</returns>
	/// <param name="func">Func.</param>
	private System.Collections.IEnumerator MoveScrollDelayed(ScrollPositionProvider func)
	{
		// Three frames pass before positions are read, so from and to reflect the scroller after
		// any new items were laid out.
		yield return null;
		yield return null;
		yield return null;
		var from = m_scroller.ScrollTarget.transform.localPosition.y;
		// The target comes from the provider and is clamped by the scroller, so callers may pass
		// out-of-range positions.
		var to = m_scroller.ScrollPositionClamp(func(), 0f);

		// 実行中であれば削除
		iTween.Stop(gameObject);

		// iTween calls SetScroll by name on every step, so that method must keep its name and its
		// single float parameter.
		iTween.ValueTo(
			gameObject,
			iTween.Hash("from", from,
						"to", to,
						"onupdate", "SetScroll",
						"speed", m_moveSpeed,
						"easetype", m_moveEaseType)
		);
	}

	/// <summary>
	/// 表示を最上部へ移動する.
	/// </summary>
	private void MoveScrollToTop()
	{
		StartCoroutine(MoveScrollDelayed(() =>
		{
			return 0f;
		}
				));
	}

	/// <summary>
	/// スクロール位置の値を変更する.
	/// </summary>
	/// <param name="value">Value.</param>
	protected void SetScroll(float value)
	{
		// Moves only the scroll target's local Y; ScrollPositionClamp has already bounded the
		// value.
		m_scroller.ScrollTarget.transform.SetLocalY(value);
	}

	/// <summary>
	/// Shows the keyboard.
	/// </summary>
	protected void OnInputMessage()
	{
		// Others are told that writing has begun before input opens; HideKeyboard, CloseTemplate
		// or OnKeyboardResult later send the matching end notice.
		SocialBeginWriteExtensions.NotifyBeginWriteMessage(
			President.Models.Session.current.user
		);

		// Users limited to templates get the template panel instead of a keyboard.
		if (President.Models.Session.current.user.birth.isOnlyTemplate)
		{
			OpenTemplate();
		}
		else
		{
			m_keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default, false, false, false, false);
		}
	}

	/// <summary>
	/// Ons the text change.
	/// </summary>
	/// <param name="text">Text.</param>
	private void OnTextChange(string text)
	{
		// Input over 100 characters is cut to the first 100 and written back to the keyboard, so
		// the user sees the limit.
		if (MAX_TEXTLENGTH < text.Length)
		{
			text = text.Substring(0, MAX_TEXTLENGTH);
			m_keyboard.text = text;
		}

		// A typed newline counts as submit: it is removed from the text and then OnEnter sends the
		// rest.
		bool isLinefeed = text.IndexOf(System.Environment.NewLine) >= 0;
		if (isLinefeed)
		{
			text = text.Replace(System.Environment.NewLine, string.Empty);
		}

		m_inputTextMesh.SetText(text);

		if (isLinefeed)
		{
			OnEnter();
		}
	}

	public static string ChatTextTrim(string text)
	{
		return text.Trim();
	}

	/// <summary>
	/// Raises the keyboard result event.
	/// </summary>
	/// <param name="result">Result.</param>
	/// <param name="text">Text.</param>
	private void OnKeyboardResult(Keyboard.RESULT result, string text)
	{
		// An end-of-writing notice is sent whatever the result, and blank text after trimming
		// resets the prompt without sending.
		text = ChatTextTrim(text); // エンター対策に余白をトリム.

		SocialEndWriteExtensions.NotifyEndWriteMessage(
			President.Models.Session.current.user
		);

		if (string.IsNullOrEmpty(text))
		{
			m_inputTextMesh.SetText(GameString.GetString(Message.Common_msg.CHAT_REQUEST_INPUT));
			return;
		}

		if (result == Keyboard.RESULT.SUCCESS)
		{
			m_inputTextMesh.SetText(text);
			SendMessage();
		}
		else if (result == Keyboard.RESULT.CANCELED)
		{
			m_inputTextMesh.SetText(string.Empty);
		}
	}

	private void OpenTemplate()
	{
		// Panel height grows per row of three templates: (n + 2) / 3 is integer ceiling. Example:
		// 7 templates gives 3 rows, so y = 54.2 * 3 + 32 = 194.6; 0 templates gives 32.
		float y = 54.2f * ((m_chatTemplateViewModel.GetNumTemplates() + 2) / 3)+32f;

		if (isChatTemplateOpened)
		{
			return;
		}

		isChatTemplateOpened = true;

		iTween.Stop(m_chatTemplete);
		iTween.MoveTo(m_chatTemplete, iTween.Hash(
			"y", y,
			"time", 0.25f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad
		));
	}

	/// <summary>
	/// In a rival city this returns before anything changes, so isChatTemplateOpened stays true.
	/// </summary>
	private void CloseTemplate(bool forceHide = false)
	{
		if (President.Models.Session.current.isRivalCity)
		{
			return;
		}

		// In multiplayer with chat the panel normally stays docked at y 0; forceHide or any other
		// mode moves it to -120.
		bool keepVisible = President.Models.Session.current.isMulti && President.Models.Session.current.areaSetting.useChat && !forceHide;

		SocialEndWriteExtensions.NotifyEndWriteMessage(
			President.Models.Session.current.user
		);

		isChatTemplateOpened = false;

		iTween.Stop(m_chatTemplete);
		iTween.MoveTo(m_chatTemplete, iTween.Hash(
			"y", keepVisible ? 0f : -120f,
			"time", 0.25f,
			"islocal", true,
			"easetype", iTween.EaseType.easeInQuad
		));
	}

	private void OnTemplate(Button button)
	{
		int templateNumber = 0;
		// A name that does not parse leaves templateNumber at 0, so template 0 is sent.
		int.TryParse(button.name, out templateNumber);

		_OnTemplate(templateNumber);
	}

	private void _OnTemplate(int templateNumber)
	{
		if (isChatTemplateOpened == false)
		{
			return;
		}

		// Templates are sent as "/t" plus the number, using the same send path as typed text.
		m_inputTextMesh.SetText("/t" + templateNumber);
		SendMessage();

		CloseTemplate();
	}

	private void OnKnob()
	{
		// The knob toggles the panel only in multiplayer with chat enabled.
		if (!President.Models.Session.current.isMulti || !President.Models.Session.current.areaSetting.useChat)
		{
			return;
		}

		if (isChatTemplateOpened)
		{
			CloseTemplate();
		}
		else
		{
			OpenTemplate();
		}
	}

	/// <summary>
	/// Hides the keyboard.
	/// </summary>
	private void HideKeyboard()
	{
		// The keyboard is deactivated and dropped so Update stops polling it.
		if (m_keyboard != null)
		{
			m_keyboard.active = false;
			m_keyboard = null;
		}

		// The end notice needs a live session and user and is skipped in a rival city, since this
		// also runs from OnDisable.
		if ((President.Models.Session.current != null) &&
				(President.Models.Session.current.user != null) &&
				(!President.Models.Session.current.isRivalCity))
		{
			SocialEndWriteExtensions.NotifyEndWriteMessage(
				President.Models.Session.current.user
			);
		}
	}
}
