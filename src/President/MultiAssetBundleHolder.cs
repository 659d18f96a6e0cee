/*
 * Holder for a bundle with several assets that stays loaded after Load because autoRelease is
 * false, so LoadAsset can pick single assets out of it by name.
 */
using System.IO;

namespace President
{
    using UnityEngine;

    public class MultiAssetBundleHolder : SingleAssetBundleHolder
    {
        private static Logger logger = new Logger("MultiAssetBundleHolder");

        public MultiAssetBundleHolder(System.Type assetType)
            : base(assetType, false, false)
        {
        }

        public MultiAssetBundleHolder(AssetBundle bundle)
            : base(bundle)
        {
        }

        public T LoadAsset<T>(string path) where T : Object
        {
            if (base.m_bundle == null)
            {
                logger.Error("Bundle is null");

                return null;
            }

            // Only the bare file name is looked up: a path such as "ui/icons/star.png" becomes
            // "star".
            string nameOnly = Path.GetFileNameWithoutExtension(path);

            if (!base.m_bundle.Contains(nameOnly))
            {
                logger.Error("Bundle is not include : " + nameOnly);

                return null;
            }

            return base.m_bundle.Load(nameOnly) as T;
        }
    }
}
