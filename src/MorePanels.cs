using System;
using UnityEngine;
using President;

/// <summary>
/// The title screen: the title, and the skip button shown while the opening movie plays.
/// </summary>
public class TitlePanel : BasicPanel
{
	[SerializeField]
	private GameObject m_title;

	[SerializeField]
	private GameObject m_skipButton;

	public Action onSkipMovie = () => { };

	public void HideTitleAndDispSkip()
	{
		if (m_title != null) m_title.SetActive(false);
		if (m_skipButton != null) m_skipButton.SetActive(true);
	}

	/// <summary>
	/// The skip button's handler.
	/// </summary>
	public void OnSkip()
	{
		if (m_skipButton != null) m_skipButton.SetActive(false);
		onSkipMovie();
	}
}

/// <summary>
/// The player name input: the name typed on the keyboard goes to the server (through
/// RenameManager when renaming); the panel hides when the server took it.
/// </summary>
public class PanelAgreement : BasicPanel
{
	private RenameManager m_rename;

	public event Action OnHide = () => { };

	/// <summary>
	/// Names are kept without the spaces around them.
	/// </summary>
	public static string TrimNameString(string input)
	{
		return input == null ? string.Empty : input.Trim();
	}

	public void InitializeAsRename()
	{
		m_rename = gameObject.AddComponent<RenameManager>();
		m_rename.InitializeAsRename();
	}

	/// <summary>
	/// The name button's handler: opens the keyboard and sends what is typed.
	/// </summary>
	public void OnInputName()
	{
		if (m_rename == null)
		{
			InitializeAsRename();
		}
		var user = President.Models.Session.current.user;
		m_rename.KeyboardOpen(user == null ? string.Empty : user.name, name => {
			m_rename.Request(TrimNameString(name), Hide);
		});
	}

	public override void Hide(bool temporary)
	{
		base.Hide(temporary);
		if (!temporary)
		{
			OnHide();
		}
	}
}

/// <summary>
/// The account menu (rename, e-mail, Google or Facebook linking, password, security question);
/// its buttons invoke the view model's commands.
/// </summary>
public class PanelAccountMenu : BasicPanel
{
}

/// <summary>
/// The battle panel and its pages: list, select, input, preview and the rooms for each team
/// size.
/// </summary>
public class PanelBattle : BasicPanel
{
	public GameObject listPanel;
	public GameObject selectPanel;
	public GameObject inputPanel;
	public GameObject previewPanel;
	public GameObject roomPanel;
	public GameObject roomPanelFor1on1;
	public GameObject roomPanelFor2on2;
	public GameObject roomPanelFor3on3;
}
