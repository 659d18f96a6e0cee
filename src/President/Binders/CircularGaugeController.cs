/*
 * Drives a circular gauge from an integer value and its maximum. When either one changes, an
 * iTween tween runs from the current fill fraction to value/max. Each step of the tween scrolls
 * the texture offset and picks colors on two per-instance material copies. The fill is clamped to
 * 0–1, and the tween lasts longer the further it has to move.
 */
using UnityEngine;

namespace President.Binders
{
    public class CircularGaugeController : Binder
    {
        [SerializeField]
        string m_prop;
        [SerializeField]
        string m_maxProp;

        [SerializeField]
        GameObject m_gauge;
        [SerializeField]
        GameObject m_bottomGauge;

        [SerializeField]
        Color m_fgColorFill;
        [SerializeField]
        Color m_fgColorEmpty;
        [SerializeField]
        Color m_bgColorFill;
        [SerializeField]
        Color m_bgColorEmpty;

        /// <summary>
        /// These are per-instance copies made in AwakeImpl, so changing their offset or color
        /// leaves the original asset material, and anything else using it, untouched.
        /// </summary>
        Material m_mat;
        Material m_bottomMat;

        float _val = 0f;
        /// <summary>
        /// These are the last value and maximum seen, used to skip refreshes where neither has
        /// changed. The -1 start lets the first refresh with non-negative values go through.
        /// </summary>
        int m_last1 = -1;
        int m_last2 = -1;

        override public System.Collections.Generic.IEnumerable<string> GetTargets()
        {
            yield return m_prop;
            yield return m_maxProp;
        }

        float val
        {
            get
            {
                return _val;
            }
            set
            {
                _val = Mathf.Clamp(value, 0f, 1f);
                // Offset example: a fill of 0.4 gives an x offset of 1 - 0.2 = 0.8; a full gauge
                // gives 0.5 and an empty one gives 1.
                m_mat.mainTextureOffset = new Vector2(1f - _val * 0.5f, 0f);
                m_bottomMat.mainTextureOffset = new Vector2(1f - _val * 0.5f, 0f);

                m_mat.color = InterpColor(_val, m_fgColorFill, m_fgColorEmpty);
                m_bottomMat.color = InterpColor(_val, m_bgColorFill, m_bgColorEmpty);
            }
        }

        Color InterpColor(float val, Color fill, Color empty)
        {
            // Below 0.1 the empty color is used and otherwise the fill color; the two colors are
            // never blended.
            if (val < 0.1f)
            {
                return empty;
            }
            else
            {
                return fill;
            }
        }

        protected override void AwakeImpl()
        {
            m_mat = new Material(m_gauge.renderer.sharedMaterial);
            m_gauge.renderer.sharedMaterial = m_mat;
            m_bottomMat = new Material(m_bottomGauge.renderer.sharedMaterial);
            m_bottomGauge.renderer.sharedMaterial = m_bottomMat;
        }

        override public void Refresh()
        {
            UpdateGauge();
        }

        void UpdateGauge()
        {
            var prop = this.GetValue<int>(m_prop);
            var max = this.GetValue<int>(m_maxProp);
            if (this.m_last1 == prop && this.m_last2 == max)
            {
                return;
            }
            // The cache is updated before the zero check, so a zero maximum is recorded and starts
            // no tween until one of the values changes.
            this.m_last1 = prop;
            this.m_last2 = max;

            if (max == 0)
            {
                return;
            }

            // Example: 30 of 120 gives 0.25. A value above the maximum gives more than 1, which
            // the val setter clamps.
            float metricf = ((float)prop) / max;
            // Any running gauge tween is stopped so that only one tween drives val, and the new
            // one starts from the value currently shown.
            iTween.StopByName(gameObject, "gauge");

            float margin = Mathf.Abs(metricf - val);

            // The time is three seconds per full gauge: going from 0.25 to 0.75 takes 1.5 seconds.
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", val,
                "to", metricf,
                "time", margin * 3f,
                "onupdate", "UpdateValue",
                "name", "gauge"
            ));
        }

        /// <summary>
        /// iTween calls this by name through onupdate, passing each interpolated value.
        /// </summary>
        void UpdateValue(float f)
        {
            this.val = f;
        }
    }
}
