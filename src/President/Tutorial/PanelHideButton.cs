/*
 * Each frame, mirrors the grid facade's HIDE_PANEL feature onto the hide-panel button. When the
 * feature is on, the button is enabled and white; when it is off, the button is disabled and gray.
 * Enable state and color are written only when they differ from the button's current values.
 */
using UnityEngine;

using President.Grid;
using President.Models;
using President.Views;




namespace President.Tutorial
{
    public class PanelHideButton : MonoBehaviour
    {
        Button m_button;

        void Awake()
        {
            m_button = GetComponent< Button >();
        }

        void Update()
        {
            Color   color;

            if ((bool)SingletonBehaviour< GridFacade >.Instance.features[ FeatureType.HIDE_PANEL ])
            {
                if (!m_button.IsEnable())
                    m_button.SetEnable(true);

                color = Color.white;
            }
            else
            {
                if ( m_button.IsEnable() )
                    m_button.SetEnable( false );

                color = Color.gray;
            }

            if ( m_button.GetColor() != color )
                m_button.SetColor( color );
        }
    }
}
