/*
 * Base component that raises change notifications to subscribers and reads its own properties by
 * name through reflection.
 */
using UnityEngine;

public abstract class RuntimeData : MonoBehaviour, INotifyPropertyChanged {
	public event PropertyChangedEventHandler PropertyChanged;

	protected void OnPropertyChanged(string propertyName, object newValue)
	{
		if (this.PropertyChanged != null) {
			// This overload passes the new value as both the old and the new value.
			this.PropertyChanged (this, new PropertyChangedEventArgs (propertyName, newValue, newValue));
		}
	}

	protected void OnPropertyChanged(string propertyName, object oldValue, object newValue)
	{
		if (this.PropertyChanged != null) {
			this.PropertyChanged (this, new PropertyChangedEventArgs (propertyName, oldValue, newValue));
		}
	}

	public T GetValue<T>(string name) {
		// Throws if no property has this name or its value is not a T.
		return (T)this.GetType().GetProperty(name).GetValue(this, null);
	}
}
