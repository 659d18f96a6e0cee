/*
 * Draws a rectangular outline of pooled edge effects around a building's footprint, widened by
 * spacing cells on every side, while the effect is enabled and the building model is visible. Each
 * rebuild discards every AreaEdgeEffect through facade.effects and acquires new ones. Changes to
 * spacing, enable state or the building trigger a full rebuild, while color and alpha are applied
 * without one. An isDead flag, set on destroy or release and cleared by Initialize, makes
 * enableEffect and spacing ignore changes after teardown.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;
using UnityEngine;

namespace President.Grid
{
    public class AreaEffectController : BuildingHandler
    {
        private bool m_enabled = false;
        private bool m_effected = false;
        private bool isDead = false;

        private Color m_color = new Color(1.0f, 0.3f, 0.3f);
        private float m_alpha = 1.0f;

        private int m_spacing = 0;

        private List<AreaEdgeEffect> m_effects = new List<AreaEdgeEffect>();

        private GridEffects.Type m_leftType;
        private GridEffects.Type m_rightType;
        private Vector3 m_texScroll = Vector3.zero;
        private Vector3 m_texOffset = Vector3.zero;
        private Vector2 m_lastBuildingPosition = new Vector2();

        public AreaEffectController()
        {
        }

        #region properties
        public AreaEffectAnimator animator
        {
            get
            {
                return GetComponent<AreaEffectAnimator>();
            }
        }

        public int spacing
        {
            get
            {
                return m_spacing;
            }
            set
            {
                m_spacing = value;
                SetSpacing(m_spacing);
            }
        }

        public Color color
        {
            get
            {
                return m_color;
            }
            set
            {
                m_color = value;
                SetColor(m_color, m_alpha);
            }
        }

        /// <summary>
        /// Multiplied into the color's own alpha by SetColor; AreaEffectAnimator drives it between
        /// 0 and 1.
        /// </summary>
        public float alpha
        {
            get
            {
                return m_alpha;
            }
            set
            {
                m_alpha = value;
                SetColor(m_color, m_alpha);
            }
        }

        /// <summary>
        /// Texture scroll and offset, and the two edge types below, are read only when edges are
        /// plotted, so changing them takes effect at the next rebuild.
        /// </summary>
        public Vector3 texScroll
        {
            get
            {
                return m_texScroll;
            }
            set
            {
                m_texScroll = value;
            }
        }

        public Vector3 texOffset
        {
            get
            {
                return m_texOffset;
            }
            set
            {
                m_texOffset = value;
            }
        }

        public GridEffects.Type leftType
        {
            get
            {
                return m_leftType;
            }
            set
            {
                m_leftType = value;
            }
        }

        public GridEffects.Type rightType
        {
            get
            {
                return m_rightType;
            }
            set
            {
                m_rightType = value;
            }
        }

        /// <summary>
        /// Ignored after OnDestroy or release until Initialize runs again; otherwise every set,
        /// even to the same value, rebuilds or disposes the outline.
        /// </summary>
        public bool enableEffect
        {
            get
            {
                return m_enabled;
            }
            set
            {
                if (isDead)
                {
                    return;
                }

                m_enabled = value;
                UpdateEffect();
            }
        }

        #endregion

        #region callbacks

        public override void Initialize(IBuildingModel model)
        {
            isDead = false;
        }

        /// <summary>
        /// Any building event re-evaluates visibility and rebuilds the outline at the current
        /// position and shape.
        /// </summary>
        public override void OnUpdateBuilding(BuildingModel.Event evt)
        {
            UpdateEffect();
        }

        /// <summary>
        /// 指定の範囲の目印を表示する
        /// </summary>
        private void UpdateEffect()
        {
            bool shouldEffect = m_enabled && building.buildingModel.visible;

            if (shouldEffect)
            {
                Locate();
            }
            else
            {
                Dispose();
            }
        }

        /// <summary>
        /// Walks four edges from the minimum corner: along the x-minus side, the y-plus side, back
        /// along the x-plus side, then the y-minus side, stepping back one cell after each edge so
        /// corners are shared. E.g. pos (10,10), shape (2,3), spacing 1: start (9,9), height 5,
        /// wide 4; the edges cover y 9..13 at x 9, x 9..12 at y 13, y 13..9 at x 12, x 12..9 at y
        /// 9, 18 effects in all.
        /// </summary>
        private void Locate()
        {
            Dispose(); // いたかもしれないので、絶対消す
            m_lastBuildingPosition = building.model.pos;
            
            Vector2 shape = building.buildingModel.GetRotatedCombinedShape();

            Vector2 pos = building.model.pos - new Vector2(1.0f, 1.0f) * m_spacing; // エッジ分
            float wide = shape.x + m_spacing * 2;
            float height = shape.y + m_spacing * 2;

            int offset = 0;
            int offsetY = 0;

            for (int i = 0; i < height; i++)
            {
                PlotGameObject(pos, GridEffect.Rotation.X_MINUS, offset++, --offsetY);
                pos.y += 1;
            }
            pos.y -= 1;
            for (int i = 0; i < wide; i++)
            {
                PlotGameObject(pos, GridEffect.Rotation.Y_PLUS, offset++, --offsetY);
                pos.x += 1;
            }
            pos.x -= 1;
            for (int i = 0; i < height; i++)
            {
                PlotGameObject(pos, GridEffect.Rotation.X_PLUS, offset++, ++offsetY);
                pos.y -= 1;
            }
            pos.y += 1;
            for (int i = 0; i < wide; i++)
            {
                PlotGameObject(pos, GridEffect.Rotation.Y_MINUS, offset++, ++offsetY);
                pos.x -= 1;
            }
            pos.x += 1;

            SetColor(m_color, m_alpha);
            m_effected = true;
        }

        private void Dispose()
        {
            foreach (AreaEdgeEffect effect in m_effects)
            {
                facade.effects.Discard(effect);
            }
            m_effects.Clear();
            m_effected = false;
        }

        /// <summary>
        /// Only the first effect in the list receives the color; later effects are attached to it
        /// through Manage. With no effects this does nothing, which is why Locate calls it once the
        /// edges exist. E.g. color alpha 1.0 and alpha 0.4 give 0.4.
        /// </summary>
        private void SetColor(Color c, float a)
        {
            if (m_effects.Count > 0)
            {
                c.a = c.a * a;
                m_effects.First().SetColor(c);
            }
        }

        private void SetSpacing(int s)
        {
            if (!isDead)
            {
                UpdateEffect();
            }
        }

        /// <summary>
        /// Sides along x use leftType and sides along y use rightType. The cover flag is set when
        /// the building's current happening is a graffiti one.
        /// </summary>
        private void PlotGameObject(Vector2 pos, GridEffect.Rotation rot, int offset, int offsetY)
        {
            AreaEdgeEffect effect;

            if (rot == GridEffect.Rotation.X_PLUS || rot == GridEffect.Rotation.X_MINUS)
            {
                effect = facade.effects.Acquire<AreaEdgeEffect>(m_leftType);
            }
            else
            {
                effect = facade.effects.Acquire<AreaEdgeEffect>(m_rightType);
            }

            effect.Set(pos, rot);
            effect.SetTexScroll(m_texScroll, m_texOffset);

            BuildingModel bm = building.buildingModel;
            bool isEventActive = bm.happening != null && bm.happening.def is GraffitiHappeningDef;
            effect.SetCover(isEventActive);

            // コントローラーが複数ある場合には、一つ前の物と設置前インスタンスを接続する
            AreaEdgeEffect last = m_effects.FirstOrDefault();
            // The first effect acquired in this rebuild manages every effect added after it.
            if (last != null)
            {
                last.Manage(effect);
            }

            m_effects.Add(effect);
        }

        protected void OnDestroy()
        {
            isDead = true;
            Dispose();
        }
        #endregion

        /// <summary>
        /// Also clears the enable state, so a pooled reuse starts with the outline off until
        /// enableEffect is set again.
        /// </summary>
        protected override void OnReleaseImpl()
        {
            m_enabled = false;
            m_effected = false;
            isDead = true;

            Dispose();
        }
    }
}
