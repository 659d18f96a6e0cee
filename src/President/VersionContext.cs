namespace President
{
    /// <summary>
    /// The compatibility version the server gives at login (Update) against which features are
    /// switched on: IsCompatibleWith(v) holds once the session's version has reached v. The
    /// application itself speaks every version up to applicationVersion, the highest that its code
    /// checks for.
    /// </summary>
    public static class VersionContext
    {
        public const int applicationVersion = 112;

        public static int compatibleVersion { get; private set; }

        public static void Update(int version)
        {
            compatibleVersion = version;
        }

        public static bool IsCompatibleWith(int version)
        {
            return compatibleVersion >= version;
        }

        public static bool IsApplicationCompatibleWith(int version)
        {
            return applicationVersion >= version;
        }
    }
}
