/*
 * Shows the CityLogAdBanner on this object and passes it the banner string when the value at the
 * target path is non-empty. Otherwise it hides the banner by turning off its renderer and its
 * collider, so a hidden banner also cannot be hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace President.Binders
{
    public class CityLogAdBannerBinder : Binder
    {
        [SerializeField]
        string m_targetPath;

        override public IEnumerable<string> GetTargets()
        {
            yield return m_targetPath;
        }

        override public void Refresh()
        {
            var ban = GetComponent<CityLogAdBanner>();
            var banner = this.GetValue<string>(m_targetPath);

            // Null and empty strings both count as no banner.
            if (string.IsNullOrEmpty(banner))
            {
                ban.renderer.enabled = false;
                ban.collider.enabled = false;
            }
            else
            {
                ban.renderer.enabled = true;
                ban.collider.enabled = true;
                ban.SetBanner(banner);
            }
        }
    }
}
