using UnityEngine;

public class ProgressBar : MonoBehaviour
{
	/// <summary>
	/// Progress Bar to be scaled.
	/// </summary>
	public Transform Bar;

	/// <summary>
	/// scaling speed.
	/// </summary>
	public float Speed = 0.5f;
	
	/// <summary>
	/// Stored value.
	/// </summary>
	[SerializeField] 
	double current	= 0;
	
	/// <summary>
	/// Inverse flag.
	/// </summary>
	bool m_inverse	= false;

	/// <summary>
	/// Max value.
	/// </summary>
	[SerializeField]
	double total 	= 100;

	#region Properties

	/// <summary>
	/// Gets or sets the inverse.
	/// </summary>
	/// <value>The inverse.</value>
	public bool inverse
	{
		get { return m_inverse; }
		set { m_inverse = value; }
	}

	/// <summary>
	/// Clamp the value.
	/// </summary>
	/// <param name="val">Value.</param>
	/// <param name="min">Minimum.</param>
	/// <param name="max">Maximum.</param>
	private double Clamp(double val, double min, double max)
	{
		if (val < min)
		{
			return min;
		}
		else if (val > max)
		{
			return max;
		}

		return val;
	}

	/// <summary>
	/// Gets or sets the total.
	/// </summary>
	public double Total
	{
		get
		{
			return total;
		}
		set
		{
			// Total is kept within 1 and int.MaxValue, so the ratio never divides by zero through
			// this setter.
			total = Clamp(value, 1.0f, int.MaxValue);
		}
	}

	/// <summary>
	/// Gets or sets the current.
	/// </summary>
	public double Current
	{
		get
		{
			return current;
		}
		set
		{
			// Current is clamped against the Total of this moment; lowering Total afterwards does
			// not re-clamp it.
			current = Clamp(value, 0.0f, total);
		}
	}

	/// <summary>
	/// Updates the progress.
	/// </summary>
	public virtual void UpdateProgress()
	{
		Bar.localScale = new Vector3(getProgress(), 1, 1);
	}

	/// <summary>
	/// Updates the progress.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void UpdateProgress(System.Action callback)
	{
		// A speed of zero skips the tween and applies the scale and callback at once.
		if (Speed.Equals(0)) 
		{
			UpdateProgress();
			if (callback != null)
			{
				callback();
			}
			return;
		}
		// Stopping tweens on this object first keeps an earlier fill from fighting the new one.
		iTween.Stop(gameObject);
		// The tween starts from the bar's present scale, so repeated calls continue smoothly
		// rather than jumping back.
		iTween.ValueTo(gameObject, iTween.Hash("from", Bar.localScale, "to", new Vector3(getProgress(), 1, 1),"speed", Speed,"easetype", iTween.EaseType.linear,"onupdate", "OnScaleUpdate","oncomplete", "OnOperationComplete","oncompleteparams", callback));
	}

	/// <summary>
	/// Gets the progress.
	/// </summary>
	/// <returns>The progress.</returns>
	public float getProgress()
	{
		// The ratio is clamped to 0..1, so a serialized current above total still draws a full
		// bar.
		float progress = Mathf.Clamp01((float)(current / total));
		if (m_inverse)
		{
			// Inverted, 30 out of 100 gives 0.7.
			progress = 1.0f - progress;
		}
		// NaN, for instance from a serialized zero total with zero current, is drawn as an empty
		// bar.
		return float.IsNaN(progress)? 0: progress;
	}

	/// <summary>
	/// Callback for scale cahnge.
	/// </summary>
	/// <param name="scale">Scale.</param>
	protected void OnScaleUpdate(Vector3 scale)
	{
		Bar.localScale = scale;
	}

	/// <summary>
	/// Raised when the operation complete.
	/// </summary>
	/// <param name="callback">Callback.</param>
	protected void OnOperationComplete(System.Action callback)
	{
		if(callback != null)
		{
			callback();
		}
	}
	#endregion Properties
}
