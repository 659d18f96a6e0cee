// Stand-in for the Unity engine (particles): ParticleSystem keeps its settings and the particles emitted, ages and moves them on Time.time, and draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float lifetime { get; set; }
			public float startLifetime { get; set; }
			public float size { get; set; }
			public Color32 color { get; set; }
		}

		private readonly List<Particle> m_particles = new List<Particle>();
		private float m_lastStep;
		private float m_playStart;
		private bool m_playing;

		public ParticleSystem()
		{
			m_lastStep = Time.time;
			m_playStart = Time.time;
			m_playing = true; // plays on awake
		}

		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		/// <summary>
		/// emissionRate and enableEmission are only stored. A playing system gains particles only
		/// through Emit here, unlike Unity, which spawns about emissionRate particles a second
		/// while playing.
		/// </summary>
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public Color startColor { get; set; } = Color.white;
		public int maxParticles { get; set; } = 1000;

		// Particles age and move by the time passed since the last look.
		private void Step()
		{
			float dt = Time.time - m_lastStep;
			m_lastStep = Time.time;
			if (dt <= 0f) return;
			for (int i = m_particles.Count - 1; i >= 0; i--)
			{
				Particle p = m_particles[i];
				p.lifetime -= dt;
				if (p.lifetime <= 0f) { m_particles.RemoveAt(i); continue; }
				p.position += p.velocity * dt;
				m_particles[i] = p;
			}
		}

		public int particleCount { get { Step(); return m_particles.Count; } }

		public bool isPlaying
		{
			get { return m_playing && (loop || Time.time - m_playStart < duration || particleCount > 0); }
		}

		public void Play() { m_playing = true; m_playStart = Time.time; }
		public void Stop() { m_playing = false; }
		public void Clear() { m_particles.Clear(); }

		// New particles start at the system's position, moving along its forward axis at startSpeed.
		public void Emit(int count)
		{
			// Every particle gets the same position and velocity here, while Unity spreads emitted
			// particles over its shape module (a cone by default).
			Vector3 velocity = transform.rotation * Vector3.forward * startSpeed;
			for (int i = 0; i < count; i++)
				Emit(transform.position, velocity, startSize, startLifetime, startColor);
		}

		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color)
		{
			Step();
			if (m_particles.Count >= maxParticles) return;
			m_particles.Add(new Particle { position = position, velocity = velocity, size = size, lifetime = lifetime, startLifetime = lifetime, color = color });
		}

		public int GetParticles(Particle[] particles)
		{
			Step();
			int n = System.Math.Min(particles.Length, m_particles.Count);
			m_particles.CopyTo(0, particles, 0, n);
			return n;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			m_lastStep = Time.time;
			m_particles.Clear();
			for (int i = 0; i < size && i < particles.Length; i++)
				if (particles[i].lifetime > 0f) m_particles.Add(particles[i]);
		}
	}
}
