/*
 * Shifts every live particle of the attached particle system by a fixed offset once per frame,
 * also while in edit mode. It keeps the previous particle count so that a rise in the count,
 * meaning new particles arrived, can be spotted.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Cloud : MonoBehaviour {

    [SerializeField]
    private Vector3 velocity = new Vector3(0, 0, 0);

    [SerializeField]
    private string arrivalSound = null;

    private ParticleSystem.Particle[] m_particles;
    private int m_lastParticleCount = 0;

    public void Start()
    {
        // The buffer holds maxParticles entries so that GetParticles can copy out every live
        // particle.
        m_particles = new ParticleSystem.Particle[particleSystem.maxParticles];
        m_lastParticleCount = 0;
    }

    public void LateUpdate()
    {        
        int particleCount = particleSystem.GetParticles(m_particles);
        if (particleCount > m_lastParticleCount)
        {
            if (arrivalSound != null && SoundManager.I != null)
            {
            }
        }
        m_lastParticleCount = particleCount;

        for (int i = 0; i < particleCount; ++i)
        {
            // The offset is added once per frame and is not scaled by frame time.
            m_particles[i].position += velocity;
        }

        // Only the first particleCount entries are written back.
        particleSystem.SetParticles(m_particles, particleCount);
    }
}
