using System;
using UnityEngine;

/// <summary>
/// DropDown list item control. Helper class for DropDown list. Triggers DropDown's event when picked.
/// </summary>
[AddComponentMenu("2D Toolkit/UI/tk2dUIDropDownItem")]
public class tk2dUIDropDownItem : tk2dUIBaseItemControl
{
	/// <summary>
	/// DropDown menu item label TextMesh reference
	/// </summary>
	public tk2dTextMesh label;
	
	/// <summary>
	/// DropDown item height
	/// </summary>
	public float height;
	
	public tk2dUIUpDownHoverButton upDownHoverBtn;
	
	private int index;

	/// <summary>
	/// Dispatched when this item has been selected/clicked
	/// </summary>
	public event Action<tk2dUIDropDownItem> OnItemSelected;

	/// <summary>
	/// Get/set item index in the DropDownList
	/// </summary>
	public int Index
	{
		get { return index; }
		set 
        {
            index = value;
        }
	}
	
	public string LabelText
	{
	    get
	    {
	        return label.text;
	    }
	    set
	    {
	        label.text = value;
            // Commit is needed for the new text to reach the rendered mesh.
            label.Commit();
	    }
	}

	/// <summary>
	/// The handler is added on enable and removed on disable, so a disabled item never reports a
	/// pick and the handler is never added twice.
	/// </summary>
	void OnEnable()
	{
		if (uiItem)
		{
			uiItem.OnClick += ItemSelected;
		}
	}

	void OnDisable()
	{
		if (uiItem)
		{
			uiItem.OnClick -= ItemSelected;
		}
	}

	void ItemSelected()
	{
		// The event is null when nothing has subscribed.
		if (OnItemSelected != null)
		{
			OnItemSelected(this);
		}
	}
}
