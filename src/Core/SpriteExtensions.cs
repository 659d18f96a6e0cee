using President;
using UnityEngine;

namespace Core
{
    static class SpriteExtensions
    {
        static Logger logger = new Logger("president.tk2d_sprite_extensions");

        public static void SetSprite(this tk2dSprite sprite, SpriteRepresentation rep, bool monochrome = false, float delay = 0f, bool dontUnload = false)
        {
            if (sprite == null) {
                using (new LoggingContext(sprite)) { }
                return;
            }


            tk2dAssetBundleSetter abs = null;

            // すでにあるなら取得
            abs = sprite.GetComponent<tk2dAssetBundleSetter>();
            // One setter per GameObject is reused across calls.
            if (!abs) {
                // なければ追加
                abs = sprite.gameObject.AddComponent<tk2dAssetBundleSetter>();
            }

            abs.delay = delay;
            abs.monochrome = monochrome;
            // This is set after delay and monochrome, because setting it to true can start a load
            // that reads them.
            abs.dontUnload = dontUnload;
            // With no representation or sprite name, the current sprite stays as it is.
            if (rep != null && !string.IsNullOrEmpty(rep.sprite)) {
                abs.SetSprite(rep);
            }
        }
    }
}
