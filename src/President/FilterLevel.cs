namespace President
{
    /// <summary>
    /// FREE is 0 and the default; the levels run from 1 to 3.
    /// </summary>
    public enum FilterLevel
    {
        FREE = 0,
        LEVEL_1 = 1,
        LEVEL_2 = 2,
        LEVEL_3 = 3,
    }
}
