/*
 * Each frame, zeroes the z component of every particle's velocity so that particles move only in x
 * and y. If a halo prefab is assigned, a copy is parented to this object. That copy follows the
 * first particle and is hidden once no particles remain. It is shown only through HaloSetActive.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

    private ParticleSystem.Particle[] particles;

    [SerializeField]
    private GameObject Halo;
    private GameObject m_halo;

    void Awake()
    {
        if (Halo)
        {
            // The halo gets unit scale and is turned 90 degrees about x, and it starts hidden.
            m_halo = UnityUtils.Instantiate<GameObject>(Halo);
            m_halo.transform.parent = transform;
            m_halo.transform.localScale = Vector3.one;
            m_halo.transform.localRotation = Quaternion.Euler(90, 0, 0);
            m_halo.SetActive(false);
        }
    }

	void Start () {
        particles = new ParticleSystem.Particle[particleSystem.maxParticles];
	}

	void LateUpdate () {
		int count = particleSystem.GetParticles(particles);
        for (int i = 0; i < count; ++i)
        {
            Vector3 velocity = particles[i].velocity;
            velocity.z = 0.0f;
            particles[i].velocity = velocity;

            // Only particle 0 drives the halo position, and it sits 10 units along z from that
            // particle.
            if(m_halo && i == 0)
            {
                m_halo.transform.position = particles[0].position + new Vector3(0, 0, 10);
            }
        }

        particleSystem.SetParticles(particles, count);

        // Hiding happens automatically, but showing it again needs an external HaloSetActive(true)
        // call.
        if(m_halo && count <= 0)
        {
            m_halo.SetActive(false);
        }
	}

    public void HaloSetActive(bool active)
    {
        if (m_halo)
        {
            m_halo.SetActive(active);
        }
    }
}
