/*
 * Declares an attribute that carries a debug command's name, description and aliases, and a
 * MonoBehaviour that holds a debug command window's open state, input text, scroll position and
 * layout constants.
 */
using System;
using UnityEngine;
using President;
using President.Grid;
using President.Models;

public class DebugCommandAttribute : Attribute {
	public DebugCommandAttribute( string command ) { this.command = command; }
	/// <summary>
	/// Wraps the single alias in a one-element array; the one-argument constructor leaves
	/// description and aliases null.
	/// </summary>
	public DebugCommandAttribute( string command, string description, string alias ) { this.command = command; this.description = description; this.aliases = new string[] { alias }; }

	public string command { get; set; }
	public string description { get; set; }
	public string[] aliases { get; set; }
}

namespace PresidentDebug
{
	public class DebugCommandGUI : MonoBehaviour
	{
		const float okButtonWidth = 60;
		const float headerHeight = 40;
		const float textAreaHeight = 30;
		const float xMargin = 40;
		const float yMargin = 60;
		const float yMarginAboveFooter = 10;
		Vector2 _scrollPos = Vector2.zero;
		string _inputString = string.Empty;
		bool _guiOpen;
		string _controlNameToFocus;
		string _outputString;
		float touchTime;

		const float touchThresholdTime = 0.5f;

		public GUISkin skin;

		public bool IsGUIOpen { get { return _guiOpen; } }

		public void Open()
		{
			_guiOpen = true;
			// Opening also records command_field as the control to focus.
			_controlNameToFocus = "command_field";
		}

		public void Close()
		{
			_guiOpen = false;
		}
		

		protected float virtualHeight { get { return 480f; } }
		/// <summary>
		/// Width in a space whose height is fixed at 480, keeping the screen's aspect ratio:
		/// 1920x1080 gives 1920 / 2.25 ≈ 853.3.
		/// </summary>
		protected float virtualWidth { get { return Screen.width / ((float)Screen.height / virtualHeight); } }

		protected UserModel user { get { return SingletonBehaviour<GridFacade>.Instance.currentUser; } }
	}
}
