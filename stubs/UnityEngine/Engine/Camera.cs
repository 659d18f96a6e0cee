// Stand-in for the Unity engine (the camera): keeps its settings, renders nothing, and converts between world, viewport and screen points from its transform and its projection.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private static readonly List<Camera> s_all = new List<Camera>();

		private float? m_aspect;
		private Matrix4x4? m_projection;

		public Camera() { s_all.Add(this); }

		private static List<Camera> Live()
		{
			s_all.RemoveAll(c => c == null);
			return s_all.FindAll(c => c.enabled && c.gameObject != null && !c.gameObject.m_isAsset && c.gameObject.activeInHierarchy);
		}

		// The first enabled camera tagged "MainCamera" in the scene (prefab assets hold none).
		public static Camera main => Live().Find(c => c.gameObject.CompareTag("MainCamera"));
		// Only set while a camera renders, which never happens here.
		public static Camera current => null;

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public RenderTexture targetTexture { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		// The viewport rect in pixels of the target (the screen, or targetTexture).
		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				Rect r = rect;
				float x0 = Mathf.Clamp01(r.xMin) * w, y0 = Mathf.Clamp01(r.yMin) * h;
				return Rect.MinMaxRect(x0, y0, Mathf.Clamp01(r.xMax) * w, Mathf.Clamp01(r.yMax) * h);
			}
		}

		public int pixelWidth => (int)pixelRect.width;
		public int pixelHeight => (int)pixelRect.height;

		// Width over height of the pixel rect unless set.
		public float aspect
		{
			get
			{
				if (m_aspect.HasValue) return m_aspect.Value;
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
			set { m_aspect = value; }
		}

		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (m_projection.HasValue) return m_projection.Value;
				if (orthographic)
				{
					float h = orthographicSize, w = h * aspect;
					return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
				}
				return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
			}
			set { m_projection = value; }
		}

		// View space looks down -z, as in OpenGL; the transform's scale plays no part.
		public Matrix4x4 cameraToWorldMatrix =>
			Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one) * Matrix4x4.Scale(new Vector3(1f, 1f, -1f));
		public Matrix4x4 worldToCameraMatrix => cameraToWorldMatrix.inverse;

		public void Render() { }

		// x, y in pixels; z the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 view = worldToCameraMatrix.MultiplyPoint3x4(position);
			Vector4 clip = projectionMatrix * new Vector4(view.x, view.y, view.z, 1f);
			float w = clip.w != 0f ? clip.w : 1f;
			return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -view.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.width != 0f ? (position.x - p.x) / p.width : 0f, p.height != 0f ? (position.y - p.y) / p.height : 0f, position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

		// The point at distance z in front of the camera on the line through that viewport point.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Matrix4x4 inv = projectionMatrix.inverse;
			float nx = position.x * 2f - 1f, ny = position.y * 2f - 1f;
			Vector3 near = inv.MultiplyPoint(new Vector3(nx, ny, -1f));
			Vector3 far = inv.MultiplyPoint(new Vector3(nx, ny, 1f));
			float dz = far.z - near.z;
			float t = dz != 0f ? (-position.z - near.z) / dz : 0f;
			Vector3 view = near + (far - near) * t;
			return cameraToWorldMatrix.MultiplyPoint3x4(view);
		}

		// From the near plane through the point, away from the camera.
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 a = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 b = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(a, b - a);
		}

		public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));
	}
}
