/// <summary>
/// Handles a change from an old to a new spinner position property at a given float progress.
/// </summary>
public interface IPosPropertyHandler
{
	void HandleProperty(SpinnerPosProperty oldValue, SpinnerPosProperty newValue, float progress);
}
