/*
 * Scroller entry that shows a building and passes it to UseAction when OnUse runs. On scroll start
 * it shrinks its x-scale from 1 toward about 0.87. On scroll finish it stops all tweens and scales
 * x back to 1.
 */
using UnityEngine;
using System;
using President.Models;
using static Scroller;

public class UseItemTab : Scroller.ScrollObject
{
    public tk2dSprite Image;
    public UIAnimationParameter Animation;
    public Action<BuildingModel> UseAction;

	private BuildingModel _data;

	public BuildingModel Data {
		get {
			return _data;
		}
		set {
			_data = value;
		}
	}

	private void OnUse()
	{
		if (UseAction != null) {
			UseAction(Data);
		}
	}

    public override void ScrollStart()
    {
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 90.0f * Mathf.Deg2Rad,
            "to", 60.0f * Mathf.Deg2Rad,
            "time", 0.5f,
            "easeType", iTween.EaseType.easeOutBack,
            "onUpdate", "ScrollStartValueTo"));
    }
    /// <summary>
    /// iTween calls this by name on each update with an angle in radians: 90° gives a scale of 1
    /// and 60° gives 0.866.
    /// </summary>
    public void ScrollStartValueTo(float value)
    {
        var scale = transform.localScale;
        scale.x = Mathf.Sin(value);
        transform.localScale = scale;
    }

    public override void ScrollFinish()
    {
        iTween.Stop(this.gameObject);
        iTween.ScaleTo(this.gameObject, iTween.Hash(
            "x", 1,
            "time", 0.7f));
    }

    public override void Scrolling()
    {
    }

	// Use this for initialization
	void Start () {
		Animation.Play(this.gameObject, 0);
	}
}
