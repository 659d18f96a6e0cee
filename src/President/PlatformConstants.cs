/*
 * Static read-only settings for file-system use and a platform directory name.
 */
namespace President
{
    public class PlatformConstants
    {
        public static readonly bool useFileSystem = true;
        public static readonly string platformDirectory = "a";
    }
}
