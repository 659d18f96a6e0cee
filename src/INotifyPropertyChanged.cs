/// <summary>
/// Exposes a PropertyChanged event that handlers subscribe to in order to hear about property
/// changes.
/// </summary>
public interface INotifyPropertyChanged
{
	event PropertyChangedEventHandler PropertyChanged;
}
