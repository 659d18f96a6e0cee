using President.ViewModels;

namespace President
{
	/// <summary>
	/// Knows the dialog now on screen (its view model), or null when none is shown.
	/// </summary>
	public class PresidentDialogManager : SingletonBehaviour<PresidentDialogManager>
	{
		public ViewModel currentDialogModel { get; private set; }
	}
}
