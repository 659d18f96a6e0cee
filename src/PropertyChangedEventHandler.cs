/// <summary>
/// Callback that receives the object raising the event and the PropertyChangedEventArgs for the
/// change.
/// </summary>
public delegate void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e);
