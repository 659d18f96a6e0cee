/*
 * Holds a camera position and zoom as XorFloat values: Setup fills them from a GridCamera, and
 * center and zoom read them back. All three start at zero, so reading before Setup or before any
 * load gives center (0,0) and zoom 0.
 */
using UnityEngine;
using President.Grid;

namespace President.Models
{
    public class CameraPrefsModel
    {
        [SerializableField("x")]
        private XorFloat m_centerX = (XorFloat) 0.0f;

        [SerializableField("y")]
        private XorFloat m_centerY = (XorFloat) 0.0f;

        [SerializableField("zoom")]
        private XorFloat m_zoom = (XorFloat) 0.0f;

        /// <summary>
        /// カメラの情報をプリファンレンスのキャッシュに変形して記録する
        /// </summary>
        /// <param name="camera"></param>
        public void Setup(GridCamera camera)
        {
            // Only the local x and y are kept; the camera's z coordinate is not stored.
            m_centerX = (XorFloat)camera.transform.localPosition.x;
            m_centerY = (XorFloat)camera.transform.localPosition.y;
            m_zoom    = (XorFloat)camera.zoomValue;
        }

        /// <summary>
        /// プリファレンスのキャッシュからカメラの中央値を求める
        /// </summary>
        /// <value>The center.</value>
        public Vector2 center
        {
            get
            {
                // Relies on the implicit conversion from XorFloat to float for each component.
                return new Vector2(
                    m_centerX, m_centerY);
            }
        }

        /// <summary>
        /// プリファレンスのキャッシュにカメラのズーム率を戻す
        /// </summary>
        /// <value>The zoom.</value>
        public float zoom
        {
            get
            {
                return m_zoom;
            }
        }
    }
}
