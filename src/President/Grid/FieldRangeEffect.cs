/*
 * Shows a rectangular field area on the grid as a tinted FieldRange plane with an outline mesh, an
 * optional edge drawer, and a particle effect that pulses over chosen cells. Setup must run first:
 * it creates or reuses the FieldRange, picks the material and particle prefab from the effect
 * type, rebuilds the outline and places the object. UpdateRect later resizes and moves the same
 * range and fills the cell list that Update emits particles over. ColorTo fades the plane and then
 * destroys the whole object, and OnDestroy tears down the range and the edge drawer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.Grid
{
    public class FieldRangeEffect : Element
    {
        /// <summary>
        /// BAD selects the bad area material, the field-down particle prefab and a reversed edge
        /// drawer. GOOD and NEUTRAL both get the good material, but NEUTRAL gets no particle effect
        /// at all.
        /// </summary>
        public enum Type
        {
            GOOD,
            BAD,
            NEUTRAL,
        }

        [SerializeField]
        protected Shader areaShader = null;

        [SerializeField]
        protected GameObject fieldUpEffect = null;

        [SerializeField]
        protected GameObject fieldDownEffect = null;

        FieldRange m_range;
        GameObject m_effect;

        public Type EffectType = Type.NEUTRAL;

        public Color MainColor
        {
            get { return m_mainColor; }
        }

        public override GridLayer layer
        {
            get { return GridLayer.GROUND_EFFECT_2; }
        }

        public override Vector2 pos
        {
            get { return m_pos; }
        }

        public override float zOffset
        {
            get { return 0.2f; }
        }

        Vector2 m_pos = new Vector2();
        /// <summary>
        /// Grid cells that receive particles. It stays empty until UpdateRect fills it, so Setup
        /// alone shows no particles.
        /// </summary>
        List<Vector2> m_areas = new List<Vector2>();

        System.Action m_onComplete;

        Color m_mainColor = Color.white;
        Color m_endColor = Color.white;

        AreaDrawer<AreaEdgeEffect> m_edgeDrawer;
        public GameObject rectLine = null;

        /// <summary>
        /// Starts at 0, so the first burst comes once Time.time passes emitInterval (2 seconds).
        /// </summary>
        float m_lastEmitTime = 0.0f;
        float emitInterval = 2.0f;
        public float m_elapsed = 0.0f;

        /// <summary>
        /// The previous particle instance is returned to PrefabCache and the old outline is
        /// destroyed before new ones are made. Calling Setup again on the same object therefore
        /// replaces them instead of stacking copies.
        /// </summary>
        public void Setup(RectArea rect, Color col, Type type)
        {
            var size = new Vector2(rect.width, rect.height);
            if (m_range == null)
            {
                m_range = GridFacade.Instance.CreateFieldRange(Vector2.zero, size);
            }
            else
            {
                m_range.InitializeWithoutBuilding(Vector2.zero, size);
            }

            m_range.Range.SetMaterial(type == Type.BAD ? GridFacade.Instance.effects.AreaEffectBadMaterial : GridFacade.Instance.effects.AreaEffectGoodMaterial);

            if (m_effect != null)
                Singleton<PrefabCache>.Instance.Release(m_effect);

            if (type == Type.NEUTRAL)
                m_effect = null;
            else if (type == Type.BAD)
                m_effect = (GameObject)Singleton<PrefabCache>.Instance.Acquire(fieldDownEffect);
            else
                m_effect = (GameObject)Singleton<PrefabCache>.Instance.Acquire(fieldUpEffect);

            if (m_effect != null)
                m_effect.transform.parent = transform;

            m_mainColor = col;
            m_range.Range.renderer.material.color = col;

            //範囲表示枠
            if(rectLine != null){
                Destroy(rectLine);
                rectLine = null;
            }

            // The outline reuses the range's mesh and sits at identity under the range, so it
            // covers the same plane. _PlaneSize gives the shader the rectangle's size in cells.
            rectLine = Instantiate(GridFacade.Instance.effects.FieldRegionLine) as GameObject;
            rectLine.GetComponent<MeshFilter>().sharedMesh = m_range.Range.GetComponent<MeshFilter>().sharedMesh;
            rectLine.transform.parent = m_range.Range.transform;
            rectLine.transform.localPosition = Vector3.zero;
            rectLine.transform.localRotation = Quaternion.identity;
            rectLine.transform.localScale = Vector3.one;
            rectLine.renderer.material.color = m_range.Range.renderer.material.color;
            rectLine.renderer.material.SetVector("_PlaneSize", new Vector4(size.x, size.y, 0.0f, 0.0f));

            transform.parent = GridFacade.Instance.effects.Root.transform;

            // pos returns m_pos, so m_pos is set before Reposition runs.
            m_pos = rect.pos;
            Reposition();

            m_range.transform.parent = transform;
            m_range.transform.localPosition = Vector3.zero;

            if (m_edgeDrawer != null)
            {
                m_edgeDrawer.SetAreas(rect.Split());
                m_edgeDrawer.SetColor(col);
                m_edgeDrawer.SetReverse(type == Type.BAD);
            }
        }

        protected void OnEnable()
        {
            if (m_edgeDrawer != null)
            {
                m_edgeDrawer.SetActive(true);
            }
        }

        protected void OnDisable()
        {
            if (m_edgeDrawer != null)
            {
                m_edgeDrawer.SetActive(false);
            }
        }

        protected void Update()
        {
            if (m_effect == null)
                return;

            // Every emitInterval seconds, one particle goes out per cell in m_areas. Each is
            // placed at that cell's world position relative to this object, with no velocity, size
            // 25, a 2 second lifetime and white color.
            if (Time.time - m_lastEmitTime > emitInterval)
            {
                m_lastEmitTime = Time.time;

                var p = m_effect.GetComponentInChildren<ParticleSystem>();

                foreach (var area in m_areas)
                {
                    var pos = GridFacade.GridToWorld(area) - transform.position;
                    p.Emit(pos, Vector3.zero, 25.0f, 2.0f, Color.white);
                }
            }
        }

        /// <summary>
        /// iTween drives a value from 0 to 1 over time seconds and calls OnUpdateColor and
        /// OnCompleteColor by name, so those method names must stay as they are.
        /// </summary>
        public void ColorTo(float time, Color end, System.Action comp)
        {
            m_endColor = end;
            m_onComplete = comp;
            iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", time, "onupdate", "OnUpdateColor", "oncomplete", "OnCompleteColor"));
        }

        public void UpdateRect(RectArea rect, RectArea noEffectRect)
        {
            m_range.InitializeWithoutBuilding(Vector2.zero, new Vector2(rect.width, rect.height));
            m_range.transform.parent = transform;
            m_range.transform.localPosition = Vector3.zero;

            m_pos = rect.pos;

            if (rectLine != null)
                rectLine.renderer.material.SetVector("_PlaneSize", new Vector4(rect.width, rect.height, 0.0f, 0.0f));


            Reposition();
            if (m_edgeDrawer != null)
            {
                m_edgeDrawer.SetAreas(rect.Split());
                m_edgeDrawer.SetColor(m_mainColor);
            }

            // Keeps each cell of rect that matches no cell of noEffectRect. For a 2x2 rect whose
            // noEffectRect covers one of its cells, three cells get particles.
            m_areas = rect.Where(x => noEffectRect.All(n => n != x)).ToList();
        }

        protected void OnUpdateColor(float value)
        {
            // Lerps from white, not from the current color, so each fade starts at white whatever
            // MainColor was.
            m_range.color = Color.Lerp(Color.white, m_endColor, value);
        }

        /// <summary>
        /// The callback runs before the object is destroyed, so the effect object ends together
        /// with the fade.
        /// </summary>
        protected void OnCompleteColor()
        {
            if (m_onComplete != null)
            {
                m_onComplete();
            }

            Destroy(gameObject);
        }

        protected void OnDestroy()
        {
            if (m_edgeDrawer != null)
            {
                m_edgeDrawer.Dispose();
            }

            if (m_range != null)
            {
                Destroy(m_range.gameObject);
                m_range = null;
            }

            if (m_effect != null)
            {
                m_effect.transform.parent = this.transform;
            }
        }

        /// <summary>
        /// Only the edge drawer's direction changes; the material and particle prefab stay as Setup
        /// chose them.
        /// </summary>
        public void SetBadEffect(bool isBad)
        {
            if (m_edgeDrawer != null)
            {
                m_edgeDrawer.SetReverse(isBad);
            }
        }
    }
}
