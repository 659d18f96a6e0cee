/*
 * Null-tolerant readers for LevelDef, where a null level gives 0 for both people and value; the
 * Def<LevelDef>.Ref overload goes through SafeValue to the same people reader.
 */
namespace President.Models.Defs
{
    /// <summary>
    /// レベルクラスの拡張メソッド定義
    /// </summary>
    internal static class LevelDefExtensions
    {
        public static int GetPeople(this Def<LevelDef>.Ref level)
        {
            return level.SafeValue.GetPeople();
        }

        public static int GetPeople(this President.Models.Defs.LevelDef level)
        {
            if (level == null) return 0;

            return level.people;
        }

        public static int GetValue(this President.Models.Defs.LevelDef level)
        {
            if (level == null) return 0;

            return level.value;
        }
   }
}
