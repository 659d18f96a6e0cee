/*
 * A view model exposing three age-bracket commands, each of which runs an empty action.
 */
namespace President.ViewModels
{

    public class AgeInputViewModel : BasicViewModel
	{
		public Command TenYearsCommand = new Command(() =>
		{
		});
		public Command FifteenYearsCommand = new Command(() =>
		{
		});
		public Command TwentyYearsCommand = new Command(() =>
		{
		});
	}
}
