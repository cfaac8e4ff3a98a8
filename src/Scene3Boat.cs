/*
 * Drives the player boat each physics step: it pushes the boat sideways at the engine point while
 * under the speed cap, sets the emission rates of the wave, second wave and smoke particles from
 * input and state flags, spins the propeller, and switches the engine sounds. The sound choice
 * compares the current input magnitude with the value kept in oldHorizontalFactor from the
 * previous step.
 */
using UnityEngine;

public class Scene3Boat : BaseBoatController
{
	public Luoxuanjiang luoxuanjiang;

	public ParticleSystem waveFX2;

	[HideInInspector]
	public bool alwaysCreateWave;

	[HideInInspector]
	public int particleEmissionAmount = 40;

	private void FixedUpdate()
	{
		if (Mathf.Abs(rigid.velocity.x) < moveSpeed && canMove)
		{
			rigid.AddForceAtPosition(transform.right * UserInput.horizontalFactor * acceleration, enginePos.position);
		}
		System.Reflection.PropertyInfo propertyInfo = typeof(ParticleSystem.EmissionModule).GetProperty("rateOverTime");
		if (waveFX != null)
		{
			// Scales with input: at clampFactor 0.8 and the default 40, the rate is 0.8 × 40 / 4 =
			// 8, which the cutoff below then zeroes, while full input gives exactly 10.
			float rate = accelerationDirection == 1 ? Mathf.Abs(UserInput.clampFactor) * particleEmissionAmount / 4f : 0f;
			if (!canMove)
			{
				rate = 0f;
			}
			if (enterWater)
			{
				rate = particleEmissionAmount;
			}
			if (reduceTheWaveBubble)
			{
				// Eases the current rate 5% toward zero per step, so 40 becomes 38.
				rate = Mathf.Lerp(waveFX.emission.rateOverTime.constant, 0f, 0.05f);
			}
			if (rate < 10f)
			{
				rate = 0f;
			}
			propertyInfo.SetValue(waveFX.emission, new ParticleSystem.MinMaxCurve(rate), null);
		}
		if (waveFX2 != null)
		{
			float rate = accelerationDirection == 1 ? Mathf.Abs(UserInput.horizontalFactor) * 40f : 0f;
			if (!canMove)
			{
				rate = 0f;
			}
			if (enterWater)
			{
				rate = 40f;
			}
			propertyInfo.SetValue(waveFX2.emission, new ParticleSystem.MinMaxCurve(rate), null);
		}
		if (smokeFX != null)
		{
			// While accelerating, smoke ranges from 3 at no input to 10 at full input.
			float rate = accelerationDirection == 1 ? Mathf.Abs(UserInput.horizontalFactor) * 7f + 3f : 0f;
			if (!canMove)
			{
				rate = 0f;
			}
			propertyInfo.SetValue(smokeFX.emission, new ParticleSystem.MinMaxCurve(rate), null);
		}
		if (canMove)
		{
			ClampBoatRotation();
		}
		// Zero input with Speed 0.5 gives 0.07, which is below 0.1, so the propeller stops.
		if (Mathf.Abs(UserInput.horizontalFactor) + Mathf.Abs(Speed) / 7f > 0.1f)
		{
			luoxuanjiang.rotateSpeedRate = Mathf.Clamp(UserInput.horizontalFactor + Speed / 7f, -1f, 1f);
		}
		else
		{
			luoxuanjiang.rotateSpeedRate = 0f;
		}
		if (alwaysCreateWave)
		{
			propertyInfo.SetValue(waveFX.emission, new ParticleSystem.MinMaxCurve(40f), null);
			luoxuanjiang.rotateSpeedRate = 1f + UserInput.horizontalFactor * 0.5f;
		}
		// A magnitude under 0.1 loops the idle sound, exactly 1 loops high speed, and anything
		// between plays a one-shot power up or power down; exactly 0.1 changes nothing.
		if (Mathf.Abs(UserInput.horizontalFactor) <= 0.1f || Mathf.Abs(UserInput.horizontalFactor) >= 1f)
		{
			if (Mathf.Abs(UserInput.horizontalFactor) < 0.1f)
			{
				App.MgrAudio.DestroyAudio("player_boat_high_speed");
				App.MgrAudio.DestroyAudio("player_boat_power_up");
				App.MgrAudio.DestroyAudio("player_boat_power_down");
				App.MgrAudio.Play("player_boat_idle", isLoop: true);
			}
			else if (Mathf.Abs(UserInput.horizontalFactor) == 1f)
			{
				App.MgrAudio.DestroyAudio("player_boat_idle");
				App.MgrAudio.DestroyAudio("player_boat_power_up");
				App.MgrAudio.DestroyAudio("player_boat_power_down");
				App.MgrAudio.Play("player_boat_high_speed", isLoop: true);
			}
		}
		else
		{
			App.MgrAudio.DestroyAudio("player_boat_high_speed");
			App.MgrAudio.DestroyAudio("player_boat_idle");
			if (Mathf.Abs(UserInput.horizontalFactor) > Mathf.Abs(oldHorizontalFactor))
			{
				App.MgrAudio.Play("player_boat_power_up");
			}
			else if (Mathf.Abs(UserInput.horizontalFactor) < Mathf.Abs(oldHorizontalFactor))
			{
				App.MgrAudio.Play("player_boat_power_down");
			}
		}
		oldHorizontalFactor = UserInput.horizontalFactor;
	}
}
