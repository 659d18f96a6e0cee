/*
 * Morphs an opening element by the camera's horizontal position: each Update maps camera x to a
 * progress value and lerps scale, local position and the color of every tk2dSprite below it, each
 * only when its Enable flag is set. With ExecuteInEditMode this also runs in the editor, and a
 * blue gizmo marks the base position.
 */
namespace President.Opening
{
	using UnityEngine;
	using System;
	
	[ExecuteInEditMode]
	public class OpeningAnimator : MonoBehaviour {

		/// <summary>
		/// スクリーン座標中央
		/// </summary>
		[SerializeField]
		public Vector3 BasePosition;
		
		[SerializeField]
		private float length;

		public bool EnableColor;
		
		[Serializable]
		public class ColorParameter
		{
			public Color From = new Color(1,1,1,1);
			public Color To = new Color(1,1,1,1);
			public float Time;
			public float Delay;
			public bool IgnoreTimeScale;
			public bool Recursively;
			public iTween.EaseType EaseType = iTween.EaseType.linear;
		}
		
		/// <summary>
		/// This field hides the UnityEngine.Color type inside the class, which is why color values
		/// are written with the full namespace.
		/// </summary>
		public ColorParameter Color;
		public bool EnableMove;
		
		[Serializable]
		public class MoveParameter
		{
			public Vector3 From;
			public Vector3 To;
			public float Time;
			public float Delay;
			public bool IgnoreTimeScale;
			public iTween.EaseType EaseType = iTween.EaseType.linear;
		}
		
		public MoveParameter Move;
		public bool EnableScale;
		
		[Serializable]
		public class ScaleParameter
		{
			public Vector3 From;
			public Vector3 To;
			public float Time;
			public float Delay;
			public bool IgnoreTimeScale;
			public iTween.EaseType EaseType = iTween.EaseType.linear;
		}
		
		public ScaleParameter Scale;
		public bool EnableRotation;
		
		[Serializable]
		public class RotationParameter
		{
			public Vector3 Amount;
			public float Time;
			public float Delay;
			public bool IgnoreTimeScale;
			public iTween.EaseType EaseType = iTween.EaseType.linear;
		}
		
		public RotationParameter Rotation;

		// ゲーム座標中央
		void OnDrawGizmosSelected()
		{
		    Gizmos.color = UnityEngine.Color.blue;
		    Gizmos.DrawSphere(this.transform.parent.position + BasePosition, 10);
		}

		void Update() {
			// ユーザー操作だと継続的にカメラ位置を参照しモーフィング
			var camPosition = OpeningController.Instance.m_camera.transform.position;
			// Progress is 0 at parent x plus BasePosition.x minus length minus an eighth of the
			// screen width, and 1 one length later; with base 500, length 200 and width 800,
			// camera x 300 gives 0.5. Lerp clamps, so values outside that range hold From or To.
			var lerp = (camPosition.x - (this.transform.parent.position.x + BasePosition.x - length - (Screen.width / 8) )) / length;
			if(EnableScale)
			{
				transform.localScale = Vector3.Lerp(Scale.From, Scale.To, lerp);
			}

			if(EnableMove)
			{
				transform.localPosition = Vector3.Lerp(Move.From, Move.To, lerp);
			}

			if(EnableColor)
			{
				var sprites = GetComponentsInChildren<tk2dSprite>(); 
				foreach( var sprite in sprites )
				{
					sprite.color = UnityEngine.Color.Lerp(Color.From, Color.To, lerp);
				}
			}
		}
	}
}
