using UnityEngine;

/// <summary>
/// For use with ProgressBar to scale bar by moving the start and end.
/// </summary>
public class MoveProgressBar : ProgressBar
{
    public Transform MoveBar;

	/// <summary>
	/// Updates the progress.
	/// </summary>
	public override void UpdateProgress()
	{
		base.UpdateProgress();
        // The second bar is set at once to the raw Current / Total ratio, ignoring inverse and the
        // NaN guard.
        MoveBar.localScale = new Vector3((float)(Current / Total), 1, 1);
	}
		
}
