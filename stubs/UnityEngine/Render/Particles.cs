// Stand-in for UnityEngine.ParticleSystem (Unity engine, not shipped here): particles are kept as values (emitted, read, written back); nothing moves them and nothing collides.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace { Local, World }

	public struct ParticleCollisionEvent
	{
		public Vector3 intersection { get; set; }
	}

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public Color32 color { get; set; }
			public float size { get; set; }
			public float lifetime { get; set; }
		}

		readonly List<Particle> _particles = new List<Particle>();

		public Color startColor { get; set; } = Color.white;
		public float startSize { get; set; } = 1f;
		public float startLifetime { get; set; } = 5f;
		public ParticleSystemSimulationSpace simulationSpace { get; set; }
		public float gravityModifier { get; set; }
		public int maxParticles { get; set; } = 1000;
		public int particleCount => _particles.Count;

		/// <summary>
		/// Empty here; in Unity Play starts emission and Stop halts it.
		/// </summary>
		public void Play() { }
		public void Stop() { }

		/// <summary>
		/// Particles start at the transform with zero velocity, not placed by Unity's shape and
		/// start speed.
		/// </summary>
		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
				Emit(transform.position, Vector3.zero, startSize, startLifetime, startColor);
		}

		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color)
		{
			if (_particles.Count >= maxParticles) return;
			_particles.Add(new Particle { position = position, velocity = velocity, size = size, lifetime = lifetime, color = color });
		}

		public int GetParticles(Particle[] particles)
		{
			int n = Math.Min(particles.Length, _particles.Count);
			_particles.CopyTo(0, particles, 0, n);
			return n;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			_particles.Clear();
			for (int i = 0; i < size && i < particles.Length && i < maxParticles; i++) _particles.Add(particles[i]);
		}

		// No particle ever collides in the stand-in, so there are no collision events to report.
		public int GetSafeCollisionEventSize() { return 0; }
		public int GetCollisionEvents(GameObject go, ParticleCollisionEvent[] collisionEvents) { return 0; }
	}
}
