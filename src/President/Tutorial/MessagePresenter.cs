namespace President.Tutorial
{
    /// <summary>
    /// The character who speaks a tutorial message.
    /// </summary>
    public enum MessagePresenter
    {
        BILLBANKS,
        SECRETARY,
        TALKMAN,
    }
}
