/*
 * Performance test scene: OnGUI buttons spawn character prefabs under this object or destroy them
 * all, and labels show the frame rate and the number of spawned characters.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VerifyPerformance
{
	public class VerifyPerformanceController : MonoBehaviour
	{
		[SerializeField] GameObject[] m_characterPrefabs;
		[SerializeField] RuntimeAnimatorController m_animatorController;

		List<GameObject> m_characters = new List<GameObject> ();

		void Awake ()
		{
			// Unityのデフォルトではフレームレートは30fpsです
			Application.targetFrameRate = 60;
		}

		void OnGUI ()
		{
			if (GUILayout.Button ("ADD")) {
				Add ();
			}

			if (GUILayout.Button ("CLEAR")) {
				Clear ();
			}

			DrawInfo ();
		}

		void DrawInfo ()
		{
			// This rate comes from the last frame only, so a 0.02 s frame shows 50.0 fps.
			GUILayout.Label (string.Format ("{0:N1} fps", 1f / Time.deltaTime));
			GUILayout.Label (string.Format ("drawing {0} characters", m_characters.Count));
		}

		void Add ()
		{
			var o = Instantiate (UnityUtils.Choose (m_characterPrefabs));			
			// 参照値を環境に合わせて変更してくれるので便利	
			o.transform.parent = this.transform;
			// カメラからキャラクターが見切れないように調整
			o.transform.localPosition = Vector3.forward * 100;
			// Translate works on the object's local axes by default, so the random offset of up to
			// 30 units moves it along its own x and y.
			o.transform.Translate (Random.Range (-30f, 30f), Random.Range (-30f, 30f), 0);

			var animator = o.GetComponent<Animator> ();
			// A prefab without an Animator is still added; it just doesn't get the shared
			// controller.
			if (animator) {
				animator.runtimeAnimatorController = m_animatorController;
			}
			m_characters.Add (o);
		}

		void Clear ()
		{
			foreach (var o in m_characters) {
				Destroy (o);
			}
			m_characters.Clear ();
		}

	}
}
