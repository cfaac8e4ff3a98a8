/*
 * Each update, copies simulation particle positions into the attached ParticleEmitter and tints
 * each particle by its lifetime, from red at zero toward white as lifetime times scale nears 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AgeDrawer : LPDrawParticleSystem
{
	public override void UpdateParticles(List<LPParticle> partdata)
	{
		// Emits just enough new particles to cover the incoming count and refreshes the cached
		// array; the emitter is never shrunk here.
		if (GetComponent<ParticleEmitter>().particleCount < partdata.Count)
		{
			GetComponent<ParticleEmitter>().Emit(partdata.Count - GetComponent<ParticleEmitter>().particleCount);
			this.particles = GetComponent<ParticleEmitter>().particles;
		}
		for (int i = 0; i < this.particles.Length; i++)
		{
			// Emitter particles beyond the data count get zero energy so they expire.
			if (i > partdata.Count - 1)
			{
				this.particles[i].energy = 0f;
			}
			else
			{
				this.particles[i].position = partdata[i].Position;
				// For example, lifetime 0.5 with scale 1 gives color (1, 0.5, 0.5).
				float age = partdata[i].LifeTime * this.scale;
				this.particles[i].color = new Color(1f, age, age);
			}
		}
		GetComponent<ParticleEmitter>().particles = this.particles;
	}

	public float scale = 1f;
}
