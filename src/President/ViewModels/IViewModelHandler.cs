namespace President.ViewModels
{
	/// <summary>
	/// What a view model tells on SetDirty: a view that subscribed to it refreshes.
	/// </summary>
	public interface IViewModelHandler
	{
		void OnChange();
	}
}
