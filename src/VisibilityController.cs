using System;
using President;

/// <summary>
/// Whether the game UI's elements of one behaviour show: hidden while the game UI or this
/// controller is locked, shown anyway while forceUnlocked.
/// </summary>
public class VisibilityController : ILockable
{
	private Locker m_locker;
	private bool? m_visible;

	public VisibilityController(GameUIElement.Behaviour behaviour)
	{
		this.behaviour = behaviour;
	}

	public GameUIElement.Behaviour behaviour { get; private set; }

	public Locker locker
	{
		get { return m_locker ?? (m_locker = new Locker().SetLabel(behaviour.ToString())); }
	}

	public bool isLocked { get { return locker.isLocked; } }

	public bool forceUnlocked { get; set; }

	public void Lock()
	{
		locker.Lock();
	}

	public void Unlock()
	{
		locker.Unlock();
	}

	/// <summary>
	/// Works out the visibility from the game UI's show flag and hands it to apply when it
	/// changed.
	/// </summary>
	public void Process(bool show, Action<bool> apply)
	{
		var visible = forceUnlocked || (show && !isLocked);
		if (m_visible != visible)
		{
			m_visible = visible;
			apply(visible);
		}
	}
}
