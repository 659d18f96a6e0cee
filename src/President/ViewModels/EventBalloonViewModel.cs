namespace President.ViewModels
{
	/// <summary>
	/// The message the event balloon shows.
	/// </summary>
	public class EventBalloonViewModel : ViewModel
	{
		private string m_msg = string.Empty;

		public string msg
		{
			get { return m_msg; }
			set { m_msg = value; SetDirty(); }
		}
	}
}
