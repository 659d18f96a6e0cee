namespace President
{
    /// <summary>
    /// Names for the compatibility versions that VersionContext.IsCompatibleWith checks.
    /// </summary>
    public static class VersionUpdate
    {
        /// <summary>
        /// From this version on, the people-supplier skills look at every building of the city
        /// (user.buildings), as GetCoinRangeBuildingTypesSkill does with the same number.
        /// </summary>
        public const int PEOPLE_UI = 101;
    }
}
