/*
 * Three title-screen commands, left null until something assigns them.
 */
using Message;

namespace President.ViewModels
{
    public class TitleViewModel : ViewModel
    {
		public Command OnStart;
		public Command OnAdvanced;
		public Command OnCache;
    }
}
