/*
 * Subscribes to GridInput's balloon-move event and hides the staff image and text. Each event
 * moves this object to the last touch point.
 */
using UnityEngine;

namespace President.Grid
{
	public class GridInputEffect : MonoBehaviour
	{
		[SerializeField]
		ParticleSystem effect;
		[SerializeField]
		tk2dSprite staffImage;
		[SerializeField]
		TextMesh text;

		void Start()
		{
			GridInput.Instance.OnBallonMoveProcess += Emit;
			staffImage.gameObject.SetActive(false);
			text.gameObject.SetActive(false);
		}

		public void Emit(Building building)
		{
			// Vector3.back is (0, 0, -1), so this adds 3000 to z.
			transform.position = GridInput.Instance.lastTouchWorld - Vector3.back * 3000f;
		}
	}
}
