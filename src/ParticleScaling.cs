/*
 * Keeps particle size in step with the object's scale as seen by each rendering camera, using the
 * emitter's initial start size as the base.
 */
using UnityEngine;

[RequireComponent(typeof (ParticleSystem))]
public class ParticleScaling : MonoBehaviour {

	ParticleSystem myParticleSystem;

	float defaultSize = 1f;

	void Awake() { myParticleSystem = particleSystem; }

	void Start()
	{
		if (myParticleSystem == null)
			return;

		defaultSize = myParticleSystem.startSize;
	}

	public void OnWillRenderObject()
	{
		if (myParticleSystem == null)
			return;

		Vector3 scale = Camera.current.worldToCameraMatrix * transform.lossyScale;
		// The largest camera-space axis wins: a base of 1 with axes of 2 and 3 gives a start size
		// of 3.
		particleSystem.startSize = defaultSize * Mathf.Max(Mathf.Max(scale.x, scale.y), scale.z);
	}
}
