namespace President.Models.Defs
{
    /// <summary>
    /// ItemDef用 拡張メソッド
    /// </summary>
    public static class ItemDefExtensions
    {
        /// <summary>
        /// 金属インゴット（銅・鉄・金）の判定
        /// </summary>
        public static bool IsMetalBar(this ItemDef item)
        {
            // These are fixed master ids, so a new metal bar needs its id added here.
            return item.id == 95 || item.id == 96 || item.id == 97;
        }
    }
}
