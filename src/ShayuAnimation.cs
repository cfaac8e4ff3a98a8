/*
 * Makes a character patrol back and forth along its local x axis, lunge at a fish, and eat it on
 * contact. StartAction and StopAction begin and end the patrol; the patrol tween and the move
 * tween live in the fields t and m, so every path that starts a new motion kills the old one
 * first. Each fish eaten takes one HP. While HP stays above zero the patrol resumes, and at zero
 * the character drifts away and reports this to SanjiaolongStatus. FindFish can scan for nearby
 * fish every half second and call MoveToFish.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ShayuAnimation : MonoBehaviour {

	public float loopTimeMax;
	public float loopTimeMin;
	public float loopDistanceMax;
	public float loopDistanceMin;
	public ParticleSystem eatFX;
	Animator shayu;
	Tweener t,m;
	public int direction = 1;
	[HideInInspector]
	public int HP = 3;

	// Use this for initialization
	void Start () {
		shayu = GetComponentInChildren<Animator> ();
	}

	public void MoveToFish(Vector3 fishPos){
		StopAction ();
		float d = Vector3.Distance (fishPos, transform.position);
		// The duration is distance times 0.4 seconds, clamped to 0.5–2.5: 5 units take 2 s, and 1
		// unit takes 0.5 s.
		float time = Mathf.Clamp (d / 5.0f * 2.0f, 0.5f, 2.5f);
		m = transform.DOMove (fishPos,time).SetEase (Ease.InQuad);
		// The move is stopped 0.2 s early, so contact usually comes from the trigger and not from
		// arriving at the point.
		App.MgrTool.YieldMethod (time - 0.2f,delegate {
			m.Kill();
			if (HP > 0) {
				StartAction ();
			}
		});
	}

	IEnumerator FindFish(){
		Collider[] col = Physics.OverlapSphere (transform.position, 5);
		for (int i = 0; i < col.Length; i++) {
			if (col [i].gameObject.name == "fishPrefab(Clone)") {
				Vector3 fishPos = col [i].transform.position;
				// Only fish within one unit of height count, so the character will not chase fish
				// above or below its lane.
				if (Mathf.Abs(fishPos.y - transform.position.y) < 1.0f) {
					Debug.Log (transform.name + "检测到鱼");
					MoveToFish (col [i].transform.position);
				}
			}
		}

		yield return new WaitForSeconds (0.5f);
		// A fresh coroutine is started each time, so one call keeps scanning until the object
		// stops.
		StartCoroutine (FindFish ());
	}

	public void StartAction(){
		StopAction ();
		GetComponent<BoxCollider> ().enabled = true;
		// The facing comes from the sign of the x scale, and the move runs against it, so the
		// character travels the way it faces.
		direction = (int)transform.localScale.x;
		float time = Random.Range (loopTimeMin, loopTimeMax);
		float distance = Random.Range (loopDistanceMin, loopDistanceMax);
		t = transform.DOLocalMoveX (distance * direction * -1f, time).SetRelative ().SetEase (Ease.Linear).SetLoops (-1, LoopType.Yoyo);

		// The flip timer uses the same period as one leg of the yoyo, so it turns around at each
		// end.
		InvokeRepeating ("ChangeDirection", time, time);
	}

	public void StopAction(){
		GetComponent<BoxCollider> ().enabled = false;
		t.Kill ();
		CancelInvoke ("ChangeDirection");
	}

	 void ChangeDirection(){
		StartCoroutine (ChangeDir ());
	}

	IEnumerator ChangeDir(){
		// For 0.1 s the collider and the first child are hidden and the plain sprite shows, and
		// then the flipped pose is restored.
		GetComponent<BoxCollider> ().enabled = false;
		GetComponent<SpriteRenderer> ().enabled = true;
		transform.GetChild (0).gameObject.SetActive (false);
		yield return new WaitForSeconds (0.1f);
		GetComponent<BoxCollider> ().enabled = true;
		GetComponent<SpriteRenderer> ().enabled = false;
		transform.GetChild (0).gameObject.SetActive (true);
		direction *= -1;
		transform.localScale = new Vector3 (direction, 1, 1);
	}

	void OnTriggerEnter(Collider other){
		if (other.name == "fishPrefab(Clone)") {
			m.Kill ();
			StopAction ();
			App.MgrAudio.MultPlay ("eat_" + Random.Range (1 ,4), 1, 1);
			App.MgrTool.YieldMethod (0.12f, delegate {
				other.gameObject.SetActive (false);
				eatFX.Play ();
			});

			// HP starts at 3, so the third fish eaten sends the character away.
			HP--;
			if (HP > 0) {
				shayu.SetTrigger ("Chi");
				Invoke ("StartAction", 2);
				App.MgrTool.YieldMethod (1, delegate {
					App.MgrAudio.MultPlay ("shark_laugh_" + Random.Range(1 , 5) , 1 , 1);
				});
			} else {
				shayu.SetTrigger ("Chi");
				Invoke("LeaveAwayFromBoat",1.7f);
				int s = Random.Range(1 ,5);
				App.MgrTool.YieldMethod (1, delegate {
					App.MgrAudio.MultPlay ("shark_laugh_" + s , 1 , 1);
				});
			}
			PlayerStatus._instance.PlayKaixinAnimator();
			SanjiaolongStatus._instance.PlayKaixinAnimator();
		}
	}

	//鲨鱼离开船
	void LeaveAwayFromBoat(){
		SanjiaolongStatus._instance.PlayKaixinAnimator();
		SanjiaolongStatus._instance.ReduceShayuNum();
		// The target is read once from the second child, so the drift ends where that child stood
		// when it began.
		transform.DOMove(transform.GetChild(1).position , 10);
		transform.DOLocalRotate (new Vector3(0,0,15 * direction) , 1);
	}

}
