using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Binders;
using President.ViewModels;

/// <summary>
/// The lines of the PvP log window: the logs kept so far when it opens, then each new log as it
/// comes (the window's view model is a LogMessageListViewModel), one element per line in the
/// Scroller.
/// </summary>
public class MultiPlayLogWindowBinder : Binder
{
	[SerializeField] GameObject m_elementPrefab;
	[SerializeField] float m_size = 40f;

	public override IEnumerable<string> GetTargets()
	{
		yield return "newMessages";
	}

	Scroller scroller { get { return GetComponent<Scroller>(); } }

	public void Clear()
	{
		scroller.Clear();
	}

	public void SetInitialLogs()
	{
		var messages = GetValue("messages") as IEnumerable<LogMessageViewModel>;
		if (messages != null)
		{
			Add(messages);
		}
		m_context.Invoke("OnShowNewMessage");
	}

	public override void Refresh()
	{
		var messages = GetValue("newMessages") as IEnumerable<LogMessageViewModel>;
		if (messages == null || !messages.Any())
		{
			return;
		}
		Add(messages);
		m_context.Invoke("OnShowNewMessage");
	}

	public void CloseWindow()
	{
		m_context.Invoke("OnShowNewMessage");
	}

	void Add(IEnumerable<LogMessageViewModel> messages)
	{
		foreach (var message in messages)
		{
			var element = scroller.AddObject(m_elementPrefab, m_size, Vector3.zero);
			element.GetComponent<BindingContext>().SetViewModel(message);
		}
	}
}
