/*
 * Drives a creature's Animator triggers and sounds. StartAction runs a per-frame loop that fires
 * Zhayan or a Jinghuang reaction at random each interval, until StopAction clears the flag.
 * Jinghuang and Kaixin share 2.5-second cooldowns. ReduceShayuNum counts down from three and, at
 * zero, ends the game and plays Ganxie.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class SanjiaolongStatus : JianlongStatus {

	public static SanjiaolongStatus _instance;

	public Scene3Manager gameManager;

	private int shayuNumber = 3;

	private bool acting;
	private float jinghuangTime;

	// Use this for initialization
	void Start () {
		_instance = this;
		player = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void StartAction()
	{
		acting = true;
		// Calling StartAction again without StopAction starts a second loop, which advances the
		// timers twice per frame.
		StartCoroutine (ActionUpdate ());
	}

	public void StopAction()
	{
		acting = false;
	}



	public void PlayHujiuAnimator()
	{
		player.SetTrigger ("Hujiu");

		StartCoroutine ("IE_PlayHujiu");
	}

	IEnumerator ActionUpdate()
	{
		while (acting) 
		{
			time += Time.deltaTime;
			kaixinTime += Time.deltaTime;
			// time resets on both branches, so at most one action fires per interval. For example,
			// a roll of 0.3 against a rate of 0.4 fires Zhayan.
			if (time > actInterval)
			{
				float rate = Random.value;
				if (rate < rateOfZhayanAndTaitou) 
				{
					player.SetTrigger ("Zhayan");
					time = 0;
				}
				else 
				{
					PlayJinghuangAnimator ();
					time = 0;
				}
			}
			yield return null;
		}
	}

	public void PlayJinghuangAnimator()
	{
		// Both waits must pass: 2.5 s since the last Jinghuang, and 2.5 s since kaixinTime was
		// reset.
		if(Time.time - jinghuangTime >2.5f && kaixinTime > 2.5f)
		{
			jinghuangTime = Time.time;

			if (Random.value > 0.5f) {
				kaixinTime = 0;
				player.SetTrigger ("Jinghuang1");

				App.MgrAudio.DestroyAudio ("baby_dino4");
				App.MgrTool.YieldMethod (0.02f, () => {
					App.MgrAudio.Play("baby_dino4", false);	
				});
			} else {
				kaixinTime = 0;
				player.SetTrigger ("Jinghuang2");
				App.MgrAudio.DestroyAudio ("baby_dino4");
				App.MgrTool.YieldMethod (0.02f, () => {
					App.MgrAudio.Play("baby_dino4", false);	
				});
			}
		}
	}

	public void PlayKaixinAnimator()
	{
		if(kaixinTime>2.5f)
		{
			player.SetTrigger ("Kaixin");
			kaixinTime = 0;

			App.MgrAudio.Play ("baby_dino4", false);
		}
	}


	public void PlayGanxieAnimator()
	{
		player.SetTrigger ("Ganxie");

		StartCoroutine ("IE_PlayGanxie");
	}

	public void ReduceShayuNum()
	{
		shayuNumber = shayuNumber - 1;
		// The third call reaches zero. Each later call goes negative and repeats the end actions.
		if (shayuNumber <= 0) {
			gameManager.GameEndAct ();
			PlayGanxieAnimator ();
		}
	}

	IEnumerator LookAtEnd(float rate)
	{
		yield return new WaitForSeconds (2);

		var mainC = Camera.main;
		mainC.transform.DOMove (new Vector3 (327f, -1.1f, -10f), 2);

		// Example: a field of view of 50 and a rate of 30 give 0.5 per frame, which reaches 65
		// after 30 frames.
		var addValue = (65 - mainC.fieldOfView) / rate;
		for (var i = 0; i < rate; i++) {
			mainC.fieldOfView += addValue;

			yield return null;
		}
	}

	IEnumerator IE_PlayGanxie()
	{
		App.MgrAudio.DestroyAudio ("baby_dino4");
		App.MgrAudio.MultPlay ("baby_dino4", 1f);

		yield return new WaitForSeconds (2.267f);
	}

	IEnumerator IE_PlayHujiu()
	{
		yield return new WaitForSeconds (0.2f);
		App.MgrAudio.MultPlay ("baby_dino4", 1f);

		yield return new WaitForSeconds (2f);
		App.MgrAudio.Play ("baby_dino4", false);
	}

}
