namespace President.Tutorial
{
    /// <summary>
    /// The UI element a spotlight is put on; its name is the TransformMarker tag.
    /// </summary>
    public enum SpotlightUIType
    {
        NONE,
    }
}
