namespace President
{
	/// <summary>
	/// A view model's command: a field or event that a binder or button invokes with no argument.
	/// </summary>
	public delegate void Command();

	/// <summary>
	/// A view model's command that takes the value the view hands it (an input text, a tab key...).
	/// </summary>
	public delegate void CommandWithArg(object arg);
}
