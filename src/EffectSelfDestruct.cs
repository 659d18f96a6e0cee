/*
 * Destroys its GameObject once the attached ParticleSystem's duration has passed after Start.
 */
using UnityEngine;

public class EffectSelfDestruct : MonoBehaviour {

	// いずれにしても、ParticleSystem.durationは必要。
	void Start () {
		var particle = (ParticleSystem)gameObject.GetComponent("ParticleSystem");
		Destroy (gameObject, particle.duration);
	}
}
