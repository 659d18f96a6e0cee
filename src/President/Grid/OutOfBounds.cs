/*
 * Draws a frame-shaped mesh around a rectangular grid area. Its twelve vertices make three nested
 * rectangles: the area itself, a band widened by m_spacing, and an outer border widened by another
 * 100. The four inner corners are transparent and the other eight take m_color, so the colour
 * fades in from the area's edge across the first band. Awake creates the mesh, material and
 * renderer once, and SetArea moves the vertices whenever the area changes.
 */
using UnityEngine;
using President.Grid;
using Core;
using President.Models;

namespace President.Grid {
    public class OutOfBounds : SingletonBehaviour<OutOfBounds> {
        private Mesh m_mesh;
        private Material m_mat;

        private MeshRenderer m_renderer;
        private MeshFilter m_filter;

        [SerializeField]
        int m_spacing;

        [SerializeField]
        Color m_color = new Color (0, 0, 0, 1f);
        /// <summary>
        /// Indices 0-3, 4-7 and 8-11 hold the inner, middle and outer corners, each in the order
        /// min-min, max-min, min-max, max-max.
        /// </summary>
        Vector3[] m_vertices = new Vector3[ 12 ];
        Color[] m_colors = new Color[ 12 ];

        void Awake () {
            m_mesh = new Mesh();
            m_mat = new Material ( Shader.Find( "President/BuildableArea" ) );

            m_mesh.MarkDynamic();

            m_renderer = gameObject.AddComponent<MeshRenderer>();
            m_renderer.sharedMaterial = m_mat;

            m_filter = gameObject.AddComponent<MeshFilter>();
            m_filter.sharedMesh = m_mesh;

            SetupMesh();
        }

        void SetupMesh () {
            m_mesh.Clear();
            m_mesh.vertices = m_vertices;
            UpdateColor();

            // Each pair of triangles fills one side of a band between two rectangles, so there are
            // four sides times two bands. No triangle uses only inner corners, so the area itself
            // stays uncovered.
            m_mesh.triangles = new int[] {
                4, 5, 0, 0, 5, 1,
                8, 9, 4, 4, 9, 5,
                2, 3, 6, 6, 3, 7,
                6, 7, 10, 10, 7, 11,
                6, 4, 2, 2, 4, 0,
                10, 8, 6, 6, 8, 4,
                3, 1, 5, 3, 5, 7,
                7, 5, 9, 7, 9, 11
            };
        }

        Vector3 ConvertPos ( float x, float y ) {
            return transform.InverseTransformPoint (
                GridFacade.GridToWorld ( new Vector3 ( x, y ) ) + GridLayer.BG_EFFECT.ToVector () );
        }

        void UpdateColor () {
            Color innerColor = new Color ( 0, 0, 0, 0 );
            Color outerColor = m_color;
            for (int i = 0; i < 12; i++) {
                m_colors[ i ] = i < 4 ? innerColor : outerColor;
            }
            m_mesh.colors = m_colors;
        }

        public void SetArea ( RectArea rect ) {
            RectArea aroundArea = rect.GetExpandedArea ( m_spacing );
            RectArea borderArea = aroundArea.GetExpandedArea ( 100 );

            m_vertices[ 0 ] = ConvertPos ( rect.x, rect.y );
            m_vertices[ 1 ] = ConvertPos ( rect.maxX, rect.y );
            m_vertices[ 2 ] = ConvertPos ( rect.x, rect.maxY );
            m_vertices[ 3 ] = ConvertPos ( rect.maxX, rect.maxY );

            m_vertices[ 4 ] = ConvertPos ( aroundArea.x, aroundArea.y );
            m_vertices[ 5 ] = ConvertPos ( aroundArea.maxX, aroundArea.y );
            m_vertices[ 6 ] = ConvertPos ( aroundArea.x, aroundArea.maxY );
            m_vertices[ 7 ] = ConvertPos ( aroundArea.maxX, aroundArea.maxY );

            m_vertices[ 8 ] = ConvertPos ( borderArea.x, borderArea.y );
            m_vertices[ 9 ] = ConvertPos ( borderArea.maxX, borderArea.y );
            m_vertices[ 10 ] = ConvertPos ( borderArea.x, borderArea.maxY );
            m_vertices[ 11 ] = ConvertPos ( borderArea.maxX, borderArea.maxY );

            m_mesh.vertices = m_vertices;
            UpdateColor();

            // Bounds must be recalculated because the vertices move after Awake; stale bounds
            // could get the mesh culled.
            m_mesh.RecalculateBounds();
        }

        void OnDestroy () {
            Destroy( m_mesh );
            Destroy( m_mat );
        }
    }
}
