/*
 * Pushes a set of color grading values to global shader properties every frame, one set each for
 * buildings (the normal set), roads and background. Each set holds a multiply color, an added
 * color and a 0 to 1 mono amount. The properties only store values, and changes reach shaders on
 * the next Update. _GlobalEnvironmentColor is always set to opaque white.
 */
using UnityEngine;

namespace President.Grid
{
    public class GlobalEnvironmentColor : MonoBehaviour
    {
        /// <summary>
        /// Bundles the three values of one set so a caller can read or return them together. It has
        /// no link to the fields below.
        /// </summary>
        public class ColorEntry
        {
            public Color color;
            public Color colorAdd;
            public float colorMono;
        }

        [SerializeField]
        Color m_normalColor = Color.white;

        /// <summary>
        /// The default added color is black with alpha 1, the same value the debug panel's Default
        /// preset writes as Color.black.
        /// </summary>
        [SerializeField]
        Color m_normalColorAdd = new Color(0, 0, 0, 1);

        [SerializeField, Range(0, 1)]
        float m_normalColorMono = 0f;

        [SerializeField]
        Color m_roadColor = Color.white;

        [SerializeField]
        Color m_roadColorAdd = new Color(0, 0, 0, 1);

        [SerializeField, Range(0, 1)]
        float m_roadColorMono = 0f;

        [SerializeField]
        Color m_bgColor = Color.white;

        [SerializeField]
        Color m_bgColorAdd = new Color(0, 0, 0, 1);

        [SerializeField, Range(0, 1)]
        float m_bgColorMono = 0f;

        public Color normalColor
        {
            get { return m_normalColor; }
            set { m_normalColor = value; }
        }

        public Color normalColorAdd
        {
            get { return m_normalColorAdd; }
            set { m_normalColorAdd = value; }
        }

        public float normalColorMono
        {
            get { return m_normalColorMono; }
            set { m_normalColorMono = value; }
        }

        public Color roadColor
        {
            get { return m_roadColor; }
            set { m_roadColor = value; }
        }

        public Color roadColorAdd
        {
            get { return m_roadColorAdd; }
            set { m_roadColorAdd = value; }
        }

        public float roadColorMono
        {
            get { return m_roadColorMono; }
            set { m_roadColorMono = value; }
        }

        public Color bgColor
        {
            get { return m_bgColor; }
            set { m_bgColor = value; }
        }

        public Color bgColorAdd
        {
            get { return m_bgColorAdd; }
            set { m_bgColorAdd = value; }
        }

        public float bgColorMono
        {
            get { return m_bgColorMono; }
            set { m_bgColorMono = value; }
        }

        /// <summary>
        /// Runs every frame, so values changed through the properties, or by editing fields in the
        /// inspector, show up without a separate apply call.
        /// </summary>
        void Update()
        {
            Shader.SetGlobalColor("_GlobalEnvironmentColor", new Color(1, 1, 1, 1));

            Shader.SetGlobalColor("_GlobalNormalColor", m_normalColor);
            Shader.SetGlobalColor("_GlobalNormalColorAdd", m_normalColorAdd);
            Shader.SetGlobalFloat("_GlobalNormalColorMono", m_normalColorMono);
            Shader.SetGlobalColor("_GlobalRoadColor", m_roadColor);
            Shader.SetGlobalColor("_GlobalRoadColorAdd", m_roadColorAdd);
            Shader.SetGlobalFloat("_GlobalRoadColorMono", m_roadColorMono);

            Shader.SetGlobalColor("_GlobalBGColor", m_bgColor);
            Shader.SetGlobalColor("_GlobalBGColorAdd", m_bgColorAdd);
            Shader.SetGlobalFloat("_GlobalBGColorMono", m_bgColorMono);
        }
    }
}
