/*
 * Collects rare coin particles to a goal marker like the regular coin UI, but also pulls each
 * particle toward the UI camera's center, enlarges it, and keeps a rare-effect object on it that
 * fades in. The effect object is created once particles exist and destroyed once none remain.
 * Fewer earlier particles than last frame plays a sound and restarts the marker's scale-up.
 */
using UnityEngine;
using President.Views;

public class RareCoinUI : MonoBehaviour {
	protected ParticleSystem.Particle[] particles;
	[SerializeField]
	protected Vector3 GoalOffset = Vector3.zero;
	[SerializeField]
	protected float MaxScale = 5.0f;
	[SerializeField]
	protected President.TransformMarkerRetriever GoalMarker;
	[SerializeField]
	protected Animator Highlight;
	[SerializeField]
	protected string SoundName;
    public Camera StartCamera;
	[SerializeField]
	protected AnimationCurve CollectAnimation;
	[SerializeField]
	protected AnimationCurve CenteringAnimation;
	[SerializeField]
	protected AnimationCurve ScaleUpAnimation;
	[SerializeField]
	protected float ScaleUpAnimationDuration;
	[SerializeField]			
	protected GameObject RareEffectPrefab;
	protected GameObject RareEffectInstance;
	private int m_lastCount = 0;
	private float m_scaleTime;
	private Vector3 m_center;
    protected void Start()
	{
		particles = new ParticleSystem.Particle[particleSystem.maxParticles];
		m_scaleTime = ScaleUpAnimationDuration;
		// The center is read once at Start; only its z is updated later to match the goal.
		m_center = President.SingletonBehaviour<UICamera>.Instance.mainCamera.camera.transform.position;
    }

    protected void LateUpdate()
	{
		if(!GoalMarker.isValid)
			return;
		int nparticle = particleSystem.GetParticles(particles);
		int count = nparticle;
		if(nparticle == 0)
		{
			// With no particles the effect object is removed, and the next particle makes a new
			// one.
			if(RareEffectInstance)
             Destroy(RareEffectInstance);
		}
		else
		{
			Vector3 goal = GoalMarker.transform.position + GoalOffset;
			m_center.z = goal.z;
			if(RareEffectInstance == null)
				RareEffectInstance = GameObject.Instantiate(RareEffectPrefab);
			// If the prefab gives no instance, this frame neither moves the particles nor updates
			// the sound or scale.
			if(RareEffectInstance == null)
				return;
			for(int i = 0; i < nparticle; i++)
			{
				if(particles[i].velocity == Vector3.zero)
				{
					Vector3 pos = particles[i].position;
					// Without StartCamera a new particle keeps its position and is only tagged
					// with the small velocity.
					if(StartCamera != null)
					{
	    				Vector3 p = StartCamera.WorldToScreenPoint(pos);
						pos = President.SingletonBehaviour<UICamera>.Instance.mainCamera.camera.ScreenToWorldPoint(p);
						pos.z = -1000;
					}
					particles[i].position = pos;
					particles[i].velocity = Vector3.up * 0.01f;
					count -= 1;
				}
				// Two lerps per frame, first toward the goal, then toward the center; c also sets
				// the size, e.g. c 0.5 with MaxScale 5 gives 7.5 times the start size.
				float lv = 1.0f - particles[i].lifetime / particles[i].startLifetime;
				float l = CollectAnimation.Evaluate(lv);
				particles[i].position = Vector3.Lerp(particles[i].position, goal, l);
				float c = CenteringAnimation.Evaluate(lv);
				particles[i].position = Vector3.Lerp(particles[i].position, m_center, c);
				float scale = (1.0f + c) * MaxScale;
				particles[i].size = particleSystem.startSize * scale;

				// The effect is moved for each particle in turn, so it ends the frame on the last
				// one, one unit further in z.
				RareEffectInstance.transform.position = particles[i].position + Vector3.forward;
				RareEffectInstance.transform.localScale = Vector3.one * scale;

				foreach(tk2dBaseSprite sprite in RareEffectInstance.GetComponentsInChildren<tk2dBaseSprite>())
				{
					Color color = sprite.color;
					// Effect sprites and texts take the centering value as their alpha, so they
					// fade in as particles reach the center.
					color.a = c;
					sprite.color = color;
				}
				foreach(TextMesh text in RareEffectInstance.GetComponentsInChildren<TextMesh>())
				{
					Color color = text.color;
					color.a = c;
					text.color = color;
				}
				Debug.Log("def"+ lv + " "+ l+ " " + c + " " + scale);
			}
			particleSystem.SetParticles(particles, nparticle);
		}
		// Unlike the regular coin UI, arrivals here play only the sound, with no highlight
		// trigger.
		if(count < m_lastCount)
		{
			m_scaleTime = 0.0f;
			Singleton<SoundManager>.Instance.PlaySE(SoundName, -1.0f, 0.0f, false);
		}
		m_lastCount = count;
		if(m_scaleTime < ScaleUpAnimationDuration) {
			m_scaleTime += Time.deltaTime;
			float value = m_scaleTime >= ScaleUpAnimationDuration ? 1.0f : ScaleUpAnimation.Evaluate(m_scaleTime / ScaleUpAnimationDuration);
			GoalMarker.transform.localScale = Vector3.one * value;
		}
	}
}
