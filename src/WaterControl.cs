/*
 * Aims a particle spawner's water jet at the touch point. A finger-down near or right of the mGo
 * marker starts spawning and runs a 15-frame coroutine aimed at the first touch. Drags keep
 * re-aiming while the finger is down. Finger-up always swaps the spray sounds, and stops spawning
 * once finger 0 has lifted. Each aim places ParticleTarget at the touch's world point plus an
 * offset that grows with distance from a screen reference. It then turns the group's velocity
 * toward that target and eases the parent's Z rotation to match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaterControl : MonoBehaviour
{
	public GameObject ParticleTarget;
	LPSpawner WaterSpwaner;
	public Camera TrsCamera;
	LPParticleGroupBox WaterParticleGroupBox;
	float timer;
	/// <summary>
	/// timer accumulates drag time; once it passes ToFireTime, it resets and a new 5–10 s threshold
	/// is drawn.
	/// </summary>
	int ToFireTime;
	bool mIsDownFinger;
	Vector2 mScreenPos;
	GameObject mGo;

	bool isWideScreen = false;
	public float offset = 5;
	// Use this for initialization
	void Awake()
	{
		// For example, 2436×1125 gives about 2.17 and counts as wide, while 2048×1536 gives 1.33.
		isWideScreen = Screen.width / (float)Screen.height > 2 ? true : false;
		WaterParticleGroupBox = this.GetComponent<LPParticleGroupBox>();
		WaterSpwaner = this.GetComponent<LPSpawner>();
		// mGo is a marker one unit to the right, parented to the grandparent so that rotating the
		// parent during aiming does not move it.
		mGo = new GameObject("mGo");
		mGo.transform.position = this.transform.position + Vector3.right;
		mGo.transform.parent = transform.parent.parent;
	}
	void OnFingerDown(FingerEvent gesture)
	{
		// Further finger-downs are ignored while a press is active.
		if (mIsDownFinger)
			return;
		mIsDownFinger = true;
		timer = 0f;
		// The integer range gives 2 to 5.
		ToFireTime = UnityEngine.Random.Range(2, 6);
		//开始喷水
		Vector2 playerPoint = TrsCamera.WorldToScreenPoint(mGo.transform.position);
		// Spraying starts only if the touch is no more than 100 pixels left of the marker's screen
		// point.
		if (FingerGestures.GetFinger(0).Position.x > playerPoint.x - 100)
		{
			WaterSpwaner.StartSpawning();
			StartCoroutine(OnFingerTouch(gesture.Position));
		}
	}

	void OnFingerUp(FingerEvent figerEvent)
	{
		//停止喷水
		App.MgrAudio.DestroyAudio("spray_water_start", 0, false);
		App.MgrAudio.DestroyAudio("spray_water", 0, false);
		App.MgrAudio.Play("spray_water_stop", false, 1f, 1f);
		// Audio stops on every finger-up, but spawning stops only when finger 0 is no longer down.
		if (!FingerGestures.GetFinger(0).IsDown)
		{
			mIsDownFinger = false;
			WaterSpwaner.StopSpawning();
		}
	}

	public void OnDrag(DragGesture gesture)
	{
		if (mIsDownFinger)
		{
			timer += Time.deltaTime;
			if (timer > ToFireTime)
			{
				timer = 0f;
				ToFireTime = UnityEngine.Random.Range(5, 11);
			}
			//开始喷水
			Vector2 playerPoint = TrsCamera.WorldToScreenPoint(mGo.transform.position);
			Vector2 touchPoint = gesture.Fingers[0].Position;
			if (touchPoint.x >= playerPoint.x - 100)
			{
				// A depth of 10 places the point 10 units in front of the main camera.
				var mPos = Camera.main.ScreenToWorldPoint(new Vector3(gesture.Fingers[0].Position.x, gesture.Fingers[0].Position.y, 10));
				float factor;
				if (!isWideScreen)
				{
					// Offsets scale to a 2048-pixel reference width. For example, on a 1024-wide
					// screen factor is 2, and a touch 200 px right of centre adds 200/1000·5·2 = 2
					// units up and 2 units right.
					factor = 2048f / Screen.width;
					ParticleTarget.transform.position = mPos + Vector3.up * (Mathf.Abs(gesture.Position.y - Screen.height / 3f) / 1000) * 5 * factor + Vector3.up * (Mathf.Abs(gesture.Position.x - Screen.width / 2f) / 1000) * 5 * factor + Vector3.right * (Mathf.Abs(gesture.Position.x - Screen.width / 2f) / 1000) * 5 * factor + Vector3.right * (Mathf.Abs((gesture.Position.y - Screen.height / 3f)) / 1000) * 5 * factor;
				}
				else
				{
					// Wide screens use a 2436 reference and a weight of 7, except the
					// horizontal-distance term to the right, which keeps 5.
					factor = 2436f / Screen.width;
					ParticleTarget.transform.position = mPos + Vector3.up * (Mathf.Abs(gesture.Position.y - Screen.height / 3f) / 1000) * 7 * factor + Vector3.up * (Mathf.Abs(gesture.Position.x - Screen.width / 2f) / 1000) * 7 * factor + Vector3.right * (Mathf.Abs(gesture.Position.x - Screen.width / 2f) / 1000) * 5 * factor + Vector3.right * (Mathf.Abs((gesture.Position.y - Screen.height / 3f)) / 1000) * 7 * factor;
				}
				AimAtTarget();

				//粒子系统的旋转
				float mAng = Vector2.Angle(new Vector2(WaterParticleGroupBox.LinearVelocity.x, WaterParticleGroupBox.LinearVelocity.y), new Vector2(1, 0));
				if (WaterParticleGroupBox.LinearVelocity.y < 0 && WaterParticleGroupBox.LinearVelocity.x > 0)
				{
					mAng = -mAng;
				}
				// LerpAngle moves 10% of the way per call and handles the 0/360 wrap.
				float zRot = Mathf.LerpAngle(transform.parent.localEulerAngles.z, mAng, 0.1f);
				transform.parent.localEulerAngles = new Vector3(0f, 0f, zRot);
			}
		}
	}
	IEnumerator OnFingerTouch(Vector3 touchPos)
	{
		App.MgrAudio.Play("spray_water_start", false, 1f, 1f);
		// The looping spray clip starts 0.254 s after the start clip.
		App.MgrAudio.Play("spray_water", true, 1f, 1f).PlayDelayed(0.254f);
		// Fifteen frames of aiming at the fixed first touch position, each ending with a yield.
		for (int i = 0; i < 15; i++)
		{
			var mPos = Camera.main.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, 10));
			float factor;
			if (!isWideScreen)
			{
				factor = 2048f / Screen.width;
				ParticleTarget.transform.position = mPos + Vector3.up * (Mathf.Abs(touchPos.y - Screen.height / 3f) / 1000) * 5 * factor + Vector3.up * (Mathf.Abs(touchPos.x - Screen.width / 2f) / 1000) * 5 * factor + Vector3.right * (Mathf.Abs(touchPos.x - Screen.width / 2f) / 1000) * 5 * factor + Vector3.right * (Mathf.Abs((touchPos.y - Screen.height / 3f)) / 1000) * 5 * factor;
			}
			else
			{
				factor = 2436f / Screen.width;
				ParticleTarget.transform.position = mPos + Vector3.up * (Mathf.Abs(touchPos.y - Screen.height / 3f) / 1000) * 7 * factor + Vector3.up * (Mathf.Abs(touchPos.x - Screen.width / 2f) / 1000) * 7 * factor + Vector3.right * (Mathf.Abs(touchPos.x - Screen.width / 2f) / 1000) * 5 * factor + Vector3.right * (Mathf.Abs((touchPos.y - Screen.height / 3f)) / 1000) * 7 * factor;
			}
			AimAtTarget();

			//粒子系统的旋转
			float mAng = Vector2.Angle(new Vector2(WaterParticleGroupBox.LinearVelocity.x, WaterParticleGroupBox.LinearVelocity.y), new Vector2(1, 0));
			if (WaterParticleGroupBox.LinearVelocity.y < 0 && WaterParticleGroupBox.LinearVelocity.x > 0)
			{
				mAng = -mAng;
			}
			float zRot = Mathf.LerpAngle(transform.parent.localEulerAngles.z, mAng, 0.1f);
			transform.parent.localEulerAngles = new Vector3(0f, 0f, zRot);
			yield return null;
		}
	}

	void AimAtTarget()
	{
		Vector2 aim = ParticleTarget.transform.position - transform.position;
		// Only the direction changes and the current speed is kept, so a zero velocity stays zero;
		// the Vector2 drops z.
		WaterParticleGroupBox.LinearVelocity = aim.normalized * WaterParticleGroupBox.LinearVelocity.magnitude;
	}
}
