// Stands in for NGUI's EventDelegate: a callback that a control runs when it fires.
public class EventDelegate
{
	public delegate void Callback();

	private readonly Callback m_callback;

	public EventDelegate(Callback call)
	{
		m_callback = call;
	}

	public bool Execute()
	{
		if (m_callback == null) return false;
		m_callback();
		return true;
	}
}
