/// <summary>
/// Stores a badge count, calling OnPropertyChanged with old and new values before each store.
/// </summary>
public class MissionControllerBadgeData:RuntimeData
{
	int oldValue = 0;

	public int Count {
		get { return oldValue; }
		set { this.OnPropertyChanged("Count", (object)this.oldValue, (object)value); this.oldValue = value; }
	}
}
