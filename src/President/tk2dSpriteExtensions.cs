/*
 * Extends tk2dSprite so that one call makes sure its GameObject has a tk2dAssetBundleSetter,
 * copies the delay, monochrome and dontUnload options onto it, and passes it the sprite
 * representation.
 */
namespace President
{
    static class tk2dSpriteExtensions
    {
        static Logger logger = new Logger("president.tk2d_sprite_extensions");

        public static void SetSprite(
            this tk2dSprite sprite, 
            SpriteRepresentation rep, 
            bool monochrome = false, 
            float delay = 0,
            bool dontUnload = false)
        {
            // A null sprite only logs a warning and returns.
            if (sprite == null)
            {
                using (new LoggingContext(sprite))
                {
                    logger.Warning("sprite is null");
                }
                return;
            }
            
            // 追加されていない場合は追加する
            tk2dAssetBundleSetter abs = null;
            abs = sprite.GetComponent<tk2dAssetBundleSetter>();
            // The Unity object bool test treats a missing or destroyed component as absent, so a
            // new one is added.
            if (!abs) abs = sprite.gameObject.AddComponent<tk2dAssetBundleSetter>();

            abs.delay = delay;
            abs.monochrome = monochrome;
            abs.dontUnload = dontUnload;

            // The options are applied even when rep is null or empty, but no sprite is set then.
            if (rep != null && !string.IsNullOrEmpty(rep.sprite))
            {
                abs.SetSprite(rep);
            }
        }
    }
}
