using System;
using President;
using President.Models;
using President.ViewModels;

/// <summary>
/// The birthday explanation shown before the birthday is asked.
/// </summary>
public class BirthSettingDescriptionPanel : BasicPanel
{
}

/// <summary>
/// Asks the birthday's year and month, each typed on its input's keyboard; 0 stands for "not
/// chosen yet", as for what is no year (1-9999) or month (1-12).
/// </summary>
public class BirthPanel : BasicPanel
{
	public int year { get; set; }

	public int month { get; set; }

	/// <summary>
	/// Shows a birthday's year and month as the ones chosen.
	/// </summary>
	public void Set(DateTime birthday)
	{
		year = birthday.Year;
		month = birthday.Month;
	}

	void InputYear(Button b)
	{
		b.GetComponent<Keyboard>().Open((result, text) => year = Parse(text, 9999));
	}

	void InputMonth(Button b)
	{
		b.GetComponent<Keyboard>().Open((result, text) => month = Parse(text, 12));
	}

	static int Parse(string text, int max)
	{
		int value;
		return int.TryParse(text, out value) && value >= 1 && value <= max ? value : 0;
	}
}

/// <summary>
/// Asks to confirm what was entered before it is sent.
/// </summary>
public class VisitorConfirmPanel : BasicPanel
{
	[UnityEngine.SerializeField]
	private UnityEngine.Transform modelParent;

	/// <summary>
	/// Shows the visitor of the entered passport under modelParent, as the settings panel does.
	/// </summary>
	public void CreateModel(PassportModel passport)
	{
		var visitor = President.Grid.Visitor.Create(passport, (v, holder, ret) => { });
		if (modelParent == null)
		{
			Destroy(visitor.gameObject);
			return;
		}
		visitor.transform.parent = modelParent;
		visitor.transform.localPosition = UnityEngine.Vector3.zero;
		visitor.transform.localRotation = UnityEngine.Quaternion.identity;
		visitor.transform.localScale = UnityEngine.Vector3.one;
		visitor.gameObject.SetLayerRecursively(President.Grid.LayerManager.GameUI);
		visitor.stateManager.Enter<President.Grid.VisitorIdle>();
	}
}

namespace President.ViewModels
{
	/// <summary>
	/// The birthday explanation: go on to the birthday, or close.
	/// </summary>
	public class BirthDescViewModel : ViewModel
	{
		public Command OnNext = () => { };
		public Command OnClose = () => { };
	}

	/// <summary>
	/// The birthday input: go on to the confirmation, or close. isChange tells a change of a
	/// birthday already given from a first input.
	/// </summary>
	public class BirthViewModel : ViewModel
	{
		public Command OnNext = () => { };
		public Command OnClose = () => { };

		public BirthViewModel(bool isChange)
		{
			this.isChange = isChange;
		}

		public bool isChange { get; private set; }
	}

	/// <summary>
	/// The confirmation: send, or close.
	/// </summary>
	public class VisitorConfirmViewModel : ViewModel
	{
		public Command OnNext = () => { };
		public Command OnClose = () => { };
	}
}
