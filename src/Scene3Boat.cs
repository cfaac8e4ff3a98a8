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
		Vector3 velocity = rigid.velocity;
		if (Mathf.Abs(velocity.x) < moveSpeed && canMove)
		{
			rigid.AddForceAtPosition(base.transform.right * UserInput.horizontalFactor * acceleration, enginePos.position);
		}
		System.Type type = typeof(ParticleSystem.EmissionModule);
		System.Reflection.PropertyInfo propertyInfo = type.GetProperty("rateOverTime");
		if ((bool)waveFX)
		{
			float num = ((accelerationDirection == 1) ? (Mathf.Abs(UserInput.clampFactor) * (float)particleEmissionAmount / 4f) : 0f);
			if (!canMove)
			{
				num = 0f;
			}
			if (enterWater)
			{
				num = particleEmissionAmount;
			}
			if (reduceTheWaveBubble)
			{
				num = Mathf.Lerp(waveFX.emission.rateOverTime.constant, 0f, 0.05f);
			}
			if (num < 10f)
			{
				num = 0f;
			}
			ParticleSystem.MinMaxCurve value = new ParticleSystem.MinMaxCurve(num);
			propertyInfo.SetValue(waveFX.emission, value, null);
		}
		if ((bool)waveFX2)
		{
			float num2 = ((accelerationDirection == 1) ? (Mathf.Abs(UserInput.horizontalFactor) * 40f) : 0f);
			if (!canMove)
			{
				num2 = 0f;
			}
			if (enterWater)
			{
				num2 = 40f;
			}
			ParticleSystem.MinMaxCurve value2 = new ParticleSystem.MinMaxCurve(num2);
			propertyInfo.SetValue(waveFX2.emission, value2, null);
		}
		if ((bool)smokeFX)
		{
			float num3 = ((accelerationDirection == 1) ? (Mathf.Abs(UserInput.horizontalFactor) * 7f + 3f) : 0f);
			if (!canMove)
			{
				num3 = 0f;
			}
			ParticleSystem.MinMaxCurve value3 = new ParticleSystem.MinMaxCurve(num3);
			propertyInfo.SetValue(smokeFX.emission, value3, null);
		}
		if (canMove)
		{
			ClampBoatRotation();
		}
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
			ParticleSystem.MinMaxCurve value4 = new ParticleSystem.MinMaxCurve(40f);
			propertyInfo.SetValue(waveFX.emission, value4, null);
			luoxuanjiang.rotateSpeedRate = 1f + UserInput.horizontalFactor * 0.5f;
		}
		if (!(Mathf.Abs(UserInput.horizontalFactor) > 0.1f) || !(Mathf.Abs(UserInput.horizontalFactor) < 1f))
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
