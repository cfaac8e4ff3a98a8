/*
 * Drives a player boat each physics step: it pushes the rigidbody sideways from the horizontal
 * input, sets the emission rates of the wave, second wave and smoke particle systems, and switches
 * the engine sounds between idle, rising or falling power, and high speed. Update only keeps the
 * propeller animation speed in step with the input and the current speed. Every sound band
 * compares the input with oldHorizontalFactor, which is saved at the end of each FixedUpdate.
 */
using UnityEngine;
using DG.Tweening;

public class Scene4Boat : BaseBoatController {

	public Animator luoxuanjiang;
	public ParticleSystem waveFX2;
	[HideInInspector]
	public int particleEmissionAmount = 40;

	// Update is called once per frame
	void Update () {
		// The drive level adds input to speed divided by 7, so input 0.3 at speed 3.5 gives 0.8,
		// and the result is capped at 1 for the animator.
		if (Mathf.Abs (UserInput.horizontalFactor) + Mathf.Abs (Speed)/7.0f > 0.1f) {
			luoxuanjiang.speed = Mathf.Clamp (Mathf.Abs (UserInput.horizontalFactor) + Mathf.Abs (Speed)/7.0f , 0 ,1);
		} else {
			luoxuanjiang.speed = 0;
		}
	}

	protected void FixedUpdate()
	{
		Vector3 v3 = rigid.velocity;
		// Force is added only while the sideways speed is under moveSpeed, which caps top speed
		// without clamping the velocity directly.
		if (Mathf.Abs (v3.x) < moveSpeed && canMove) {
			rigid.AddForceAtPosition (transform.right * UserInput.horizontalFactor * acceleration, enginePos.position);
		}

		//modify the emission of the wave bubble fx
		System.Type fxType;
		fxType = typeof(ParticleSystem.EmissionModule);
		// rateOverTime is written by reflection through this one PropertyInfo, which every emitter
		// below reuses.
		var fxProp = fxType.GetProperty("rateOverTime");
		if (waveFX != null) {
			// With particleEmissionAmount 40, clampFactor 0.5 gives 5, which the floor below turns
			// into 0; only a full clampFactor of 1 reaches 10.
			float rate = accelerationDirection != 1 ? 0 : Mathf.Abs (UserInput.clampFactor) * particleEmissionAmount / 4f;
			if (!canMove) {
				rate = 0;
			}
			// Later checks win: entering water overrides the movement rate, and the fade below
			// overrides both.
			if (enterWater) {
				rate = particleEmissionAmount;
			}
			if (reduceTheWaveBubble) {
				// Each step keeps 95% of the current rate, so 40 becomes 38 and then 36.1, until
				// it falls under 10 and is cut to 0.
				rate = Mathf.Lerp (waveFX.emission.rateOverTime.constant , 0 , 0.05f);
			}
			if (rate < 10) {
				rate = 0;
			}
			ParticleSystem.MinMaxCurve curve = new ParticleSystem.MinMaxCurve (rate);
			fxProp.SetValue (waveFX.emission, curve, null);
		}

		if (waveFX2 != null) {
			float rate = accelerationDirection != 1 ? 0 : Mathf.Abs (UserInput.horizontalFactor) * 40f;
			if (!canMove) {
				rate = 0;
			}
			if (enterWater) {
				rate = 40f;
			}
			ParticleSystem.MinMaxCurve curve = new ParticleSystem.MinMaxCurve (rate);
			fxProp.SetValue (waveFX2.emission, curve, null);
		}

		if (smokeFX != null) {
			float rate = accelerationDirection != 1 ? 0 : Mathf.Abs (UserInput.horizontalFactor) * 7 + 3;
			if (!canMove) {
				rate = 0;
			}
			ParticleSystem.MinMaxCurve curve = new ParticleSystem.MinMaxCurve (rate);
			fxProp.SetValue (smokeFX.emission, curve, null);
		}
			
		if (canMove) {
			ClampBoatRotation ();
		}

		// Input of exactly 0.1 matches none of the three bands and leaves the sounds as they are.
		if (Mathf.Abs (UserInput.horizontalFactor) > 0.1f && Mathf.Abs (UserInput.horizontalFactor) < 1) {//low speed
			App.MgrAudio.DestroyAudio ("player_boat_high_speed" ,0,false);
			App.MgrAudio.DestroyAudio ("player_boat_idle",0,false);
			// Power-up or power-down is picked by whether the input magnitude rose or fell since
			// the last physics step.
			if (Mathf.Abs (UserInput.horizontalFactor) > Mathf.Abs (oldHorizontalFactor)) {
				App.MgrAudio.Play ("player_boat_power_up" , false , 1 , 1);
			} else if (Mathf.Abs (UserInput.horizontalFactor) < Mathf.Abs (oldHorizontalFactor)) {
				App.MgrAudio.Play ("player_boat_power_down" , false , 1 , 1);
			}

		} else if (Mathf.Abs (UserInput.horizontalFactor) < 0.1f) {
			App.MgrAudio.DestroyAudio ("player_boat_high_speed" ,0,false);
			App.MgrAudio.DestroyAudio ("player_boat_power_up" ,0,false);
			App.MgrAudio.DestroyAudio ("player_boat_power_down" ,0,false);
			App.MgrAudio.Play ("player_boat_idle" , true , 1, 1);
		}else  if (Mathf.Abs (UserInput.horizontalFactor) == 1) {
			App.MgrAudio.DestroyAudio ("player_boat_idle",0,false);
			App.MgrAudio.DestroyAudio ("player_boat_power_up" ,0,false);
			App.MgrAudio.DestroyAudio ("player_boat_power_down" ,0,false);
			
			App.MgrAudio.Play ("player_boat_high_speed", true, 1, 1);
		}
		oldHorizontalFactor = UserInput.horizontalFactor;
	}
}
