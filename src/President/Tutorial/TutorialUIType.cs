namespace President.Tutorial
{
    /// <summary>
    /// The UI element a tutorial arrow points at.
    /// </summary>
    public enum TutorialUIType
    {
        BUILD,
        BUYOUT,
        COMPLETE_NOW,
        FOLLOW,
        FRIEND,
        FRIEND_SEARCH,
        GIFT,
        INSPECTION,
        MAP,
        MISSION,
        PRODUCT_PRODUCE,
    }
}
