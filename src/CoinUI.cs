/*
 * Steers coin particles from where they were emitted to a goal marker in UI space, and pulses that
 * marker as coins arrive. A particle with zero velocity counts as newly emitted: it is moved from
 * grid or world camera space into the UI camera's space and tagged with a tiny velocity. Each
 * frame every particle is pulled toward the goal along a curve of its normalized age. When fewer
 * earlier particles remain than last frame, a sound plays, the highlight fires and the marker
 * scale-up restarts. The component registers with the framerate controller and reports ACTIVE
 * while any particle exists.
 */
using UnityEngine;

public class CoinUI : MonoBehaviour, President.IFramerateRequester {
	private ParticleSystem.Particle[] m_particles;
	[SerializeField]
	protected Vector3 GoalOffset = Vector3.zero;
	[SerializeField]
	protected President.TransformMarkerRetriever GoalMarker;
	[SerializeField]
	protected float CollectDuration = 0.3f;
	[SerializeField]
	protected Animator Highlight;
	[SerializeField]
	protected string SoundName;
	[SerializeField]
	protected AnimationCurve CollectAnimation;
    public President.Grid.GridCamera gridCamera;
    public Camera StartCamera;
	[SerializeField]
	protected AnimationCurve ScaleUpAnimation;
	[SerializeField]
	protected float ScaleUpAnimationDuration;
	[SerializeField]
	protected GameObject Halo;
	private GameObject m_halo;

	private void Awake() {
		if((bool)Halo) {
			// The halo copy is parented here, turned 90 degrees about x and kept hidden until
			// HaloSetActive shows it.
			m_halo = UnityUtils.Instantiate<GameObject>(Halo);
			m_halo.transform.parent = transform;
			m_halo.transform.localScale = Vector3.one;
			m_halo.transform.localRotation = Quaternion.Euler(90.0f, 0.0f, 0.0f);
			m_halo.SetActive(false);
		}
		// Keeps the marker set in the inspector so ResetMarker can return to it after SetMarker.
		defaultMarker = GoalMarker;
	}

	private int m_particleNum;
	private int m_lastCount = 0;
	private float m_scaleTime;
	public void Start() {
		// Sized to the system's maximum so GetParticles can copy out every live particle.
		m_particles = new ParticleSystem.Particle[particleSystem.maxParticles];
		// Starting at the full duration means the scale-up stays idle until the first coin
		// arrives.
		m_scaleTime = ScaleUpAnimationDuration;
		President.SingletonBehaviour<President.FramerateController>.Instance.Register(this);
	}

	public void HaloSetActive(bool active) {
		if((bool)m_halo) {
			m_halo.SetActive(active);
		}
	}

	public void SetMarker(President.TransformMarkerRetriever marker) {
		GoalMarker = marker;
	}

	public void ResetMarker() {
		GoalMarker = defaultMarker;
	}
	private President.TransformMarkerRetriever defaultMarker;

	protected void LateUpdate() {
		// With no valid goal, nothing is moved or scaled, including the reset of the marker scale
		// below.
		if(!GoalMarker.isValid) {
			return;
		}
		m_particleNum = particleSystem.GetParticles(m_particles);
        if (m_particleNum == 0)
        {
	        GoalMarker.transform.localScale = Vector3.one;
        }

        // Ends up as the particle total minus those first seen this frame, and is compared with
        // the previous frame's value.
        int count = m_particleNum;

		Vector3 goal = GoalMarker.transform.position + GoalOffset;
		for(int i = 0; i < m_particleNum; i++) {
			// Zero velocity marks a particle not yet moved into UI space; the 0.01 upward velocity
			// set below is what marks it as done.
			if(m_particles[i].velocity == Vector3.zero) {
				Vector3 pos = m_particles[i].position;
				// gridCamera wins over StartCamera; with neither, the position is only tagged and
				// not converted.
				if(gridCamera != null)
				{
    				Vector2 p = gridCamera.WorldToScreen(pos);
					pos = President.SingletonBehaviour<President.Views.UICamera>.Instance.mainCamera.camera.ScreenToWorldPoint(p);
    				pos.z = -1000;
				}
				else if(StartCamera != null)
				{
    				Vector3 p = StartCamera.WorldToScreenPoint(pos);
					pos = President.SingletonBehaviour<President.Views.UICamera>.Instance.mainCamera.camera.ScreenToWorldPoint(p);
    				pos.z = -1000;
				}
				m_particles[i].position = pos;
				m_particles[i].velocity = Vector3.up * 0.01f;
				count -= 1;
			}
			// Normalized age from 0 at birth to 1 at death, e.g. 0.3 remaining of a 1.0 lifetime
			// gives 0.7. Because the lerp starts from the current position every frame, the pull
			// adds up over frames.
			float value = 1.0f - m_particles[i].lifetime / m_particles[i].startLifetime;
			value = CollectAnimation.Evaluate(value);
			m_particles[i].position = Vector3.Lerp(m_particles[i].position, goal, value);
			// The halo follows only the first particle, offset by 10 in z.
			if((bool)m_halo && i == 0) {
				m_halo.transform.position = m_particles[0].position + new Vector3(0.0f, 0.0f, 10.0f);
			}
		}
		particleSystem.SetParticles(m_particles, m_particleNum);
		// A drop in count means earlier particles have died, so each arrival plays the sound and
		// restarts the marker scale-up.
		if(count < m_lastCount) {
			m_scaleTime = 0.0f;
			Singleton<SoundManager>.Instance.PlaySE(SoundName, -1.0f, 0.0f, false);
			if((bool)Highlight) {
				Highlight.SetTrigger("start");
			}
		}
		m_lastCount = count;
		if(m_scaleTime < ScaleUpAnimationDuration) {
			m_scaleTime += Time.deltaTime;
			// The final step snaps to exactly 1 rather than reading the curve past its end.
			float value = m_scaleTime >= ScaleUpAnimationDuration ? 1.0f : ScaleUpAnimation.Evaluate(m_scaleTime / ScaleUpAnimationDuration);
			GoalMarker.transform.localScale = Vector3.one * value;
		}
	}
	public President.FramerateController.State GetRate() {
		// Lets the framerate controller go to SLEEP once no coin particles are left.
		return m_particleNum > 0 ? President.FramerateController.State.ACTIVE : President.FramerateController.State.SLEEP;
	}
}
