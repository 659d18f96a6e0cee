namespace President.Models
{
    /// <summary>
    /// Names the "action" value that picks each PresidentWeakAction subclass.
    /// </summary>
    public enum WeakActionType
    {
        NONE,
        PLOT_MARKER,
        REMOVE_MARKER,
        TAP,
    }
}
