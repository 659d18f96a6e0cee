/*
 * Carries a property name with optional old and new values; the old and new values stay null when
 * only the name is given.
 */
using System;

public class PropertyChangedEventArgs
{
	private String _propertyName;
	private Object _oldValue;
	private Object _newValue;

	public PropertyChangedEventArgs(String propertyName)
	{
		_propertyName = propertyName;
	}

	public PropertyChangedEventArgs(String propertyName, Object oldValue, Object newValue)
	{
		_propertyName = propertyName;
		_oldValue = oldValue;
		_newValue = newValue;
	}

	public String PropertyName
	{
		get { return _propertyName; }
	}

	public T GetNewValue<T>() where T : struct
	{
		// Unboxes the stored value, so a null or a boxed value of another type throws.
		return (T) _newValue;
	}

	public Object OldValue
	{
		get { return _oldValue; }
	}

	public Object NewValue
	{
		get { return _newValue; }
	}
}
