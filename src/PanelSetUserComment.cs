/*
 * Lets the user edit their profile comment through an on-screen keyboard and send it to the
 * server. Start attaches a Keyboard to the text mesh, limits it to 28 characters and shows the
 * session user's comment. Keyboard input goes through SetUserCommentText, which strips control
 * characters and falls back to the grid user's comment when nothing is left. OnOk closes without a
 * request if the comment is unchanged. Otherwise it sends SetComment and, on success, stores the
 * comment in the session before hiding.
 */
using UnityEngine;
using System;
using President.Models.Apis;

[President.Views.HideOthers]
[President.Views.UnselectGrid]
public class PanelSetUserComment : BasicPanel
{
	/// <summary>
	/// Passed to the keyboard as text_length_max in Start.
	/// </summary>
	private const int COMMENT_LENGTH_MAX = 28;
	[SerializeField]
	private TextMesh m_inputText;
	private string m_comment;
	private Keyboard m_keyboard;

	private Action m_onHide;
	public event Action OnHide
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		add
		{
			this.m_onHide += value;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		remove
		{
			this.m_onHide -= value;
		}
	}
	protected void Start()
	{
		this.m_keyboard = this.m_inputText.gameObject.AddComponent<Keyboard>();
		this.m_keyboard.info = new Keyboard.OpenInfo();
		this.m_keyboard.info.text_length_max = PanelSetUserComment.COMMENT_LENGTH_MAX;
		this.SetUserCommentText(President.Models.Session.current.user.comment);
		base.Start();
	}
	protected void OnOk()
	{
		// A non-empty comment equal to the current one closes the panel with no server call.
		if (!string.IsNullOrEmpty(this.m_comment) && this.m_comment == President.Grid.GridFacade.Instance.currentUser.comment)
		{
			Core.SafeInvokeExtensions.SafeInvoke(this.m_onHide);
			this.Hide();
		}
		else
		{
			// The lock is released only inside the callback: right away on success, or after the
			// alert is dismissed on error.
			Core.LockExtensions.Lock(this);
			President.ConnectingView.Instance.Acquire();
			SetComment setComment = new SetComment(this.m_comment);
			setComment.Request(delegate(President.Error error, SetComment.Response response)
			{
				President.ConnectingView.Instance.Release();
				if (!error.hasError)
				{
					President.Models.Session.current.user.comment = this.m_comment;
					// Raised after the session comment is updated, so listeners read the new
					// value.
					President.Models.Session.current.user.Emit(President.Models.UserModel.EventType.INITIALIZE, null);
					UnityEngine.Object.Destroy(this.m_keyboard);
					Core.SafeInvokeExtensions.SafeInvoke(this.m_onHide);
					this.Hide();
					Core.LockExtensions.Unlock(this);
				}
				else
				{
					GameUI.Instance.ShowAlertDialog(error.message, delegate
					{
						UnityEngine.Object.Destroy(this.m_keyboard);
						Core.SafeInvokeExtensions.SafeInvoke(this.m_onHide);
						this.Hide();
						Core.LockExtensions.Unlock(this);
					});
				}
			});
		}
	}
	public void OnInputComment()
	{
		string comment = this.m_comment;
		// An empty buffer seeds the keyboard with the user's current comment.
		if (string.IsNullOrEmpty(comment))
		{
			comment = President.Grid.GridFacade.Instance.currentUser.comment;
		}
		this.m_comment = comment;
		this.m_keyboard.SetText(this.m_comment);
		this.m_keyboard.Open(new Action<Keyboard.RESULT, string>(this.OnKeyboardResult));
	}
	private void OnKeyboardResult(Keyboard.RESULT result, string text)
	{
		this.SetUserCommentText(text);
	}
	private void SetUserCommentText(string text)
	{
		text = PanelSetUserComment.TrimCommentString(text);
		// For example, "\n\t" trims to empty, so the current comment is shown instead of a blank.
		if (string.IsNullOrEmpty(text))
		{
			this.m_comment = President.Grid.GridFacade.Instance.currentUser.comment;
		}
		else
		{
			this.m_comment = text;
		}
		TextMeshUtility.SetText(this.m_inputText, this.m_comment, string.Empty);
	}
	private static string TrimCommentString(string comment)
	{
		if (string.IsNullOrEmpty(comment))
		{
			return string.Empty;
		}
		// Filtering only removes characters, so an input-sized buffer is enough. For example,
		// "ab\ncd" gives keptCount 4, which yields "abcd".
		char[] kept = new char[comment.Length];
		int keptCount = 0;
		foreach (char c in comment)
		{
			if (!char.IsControl(c))
			{
				kept[keptCount++] = c;
			}
		}
		return new string(kept, 0, keptCount);
	}
	protected override void Update()
	{
		base.Update();
	}
}
