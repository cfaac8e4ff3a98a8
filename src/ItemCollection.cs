/*
 * When the item reaches its target, its type decides how the boat is equipped. The steps are: play
 * the break sprite animation, hide child 0, reveal child 1 as the item and tween it onto
 * itemMoveTarget. After the tween, the boat under itemMoveTarget is reconfigured. A timed
 * coroutine then restores the boat and drops the item. Child 0 must be the floating visual and
 * child 1 the item.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ItemCollection : BaseFloatingCollection
{
	public Sprite[] brokeAnimation;
	public CollectionItemType itemType;
	public Transform itemMoveTarget;
	Transform currentItem;

	public WaterTester water;

	public override void OnHandTouch()
	{
		
	}
	public override void OnItemArrived()
	{
		
	}
    /// <summary>
    /// 碰撞到装置.
    /// </summary>
    public override void OnItemArrived(Collider coll)
    {

    }

	public override void OnTargetArrived()
	{
		if(itemType==CollectionItemType.Qidianzhuangzhi)
		{
			App.MgrAudio.Play ("get_scifi");
			StartCoroutine (PlayBrokeAnimation ());
			GetComponent<Floating> ().enabled = false;
			GetComponent<BoxCollider> ().enabled = false;
			water.makeMoveWave = false;

			transform.GetChild (0).gameObject.SetActive (false);
			Transform ItemObj = transform.GetChild (1);
			currentItem = ItemObj;
			ItemObj.gameObject.SetActive (true);
			ItemObj.GetComponent<Animator> ().SetTrigger ("Equip");

			// This fires after 1 s, which falls inside the 1 s path segment that starts at 0.5 s.
			// From then on, physics no longer moves the item.
			App.MgrTool.YieldMethod (1, () => {
				currentItem.GetComponent<Rigidbody> ().isKinematic = true;
			});


			Sequence sequence = DOTween.Sequence ();

			// The points are local positions of itemMoveTarget's children, so they fit DOLocalPath
			// once the item is reparented under itemMoveTarget.
			Vector3[] paths = new Vector3[itemMoveTarget.childCount];
			for (int i = 0; i < itemMoveTarget.childCount; i++) {
				paths [i] =itemMoveTarget.GetChild(i).localPosition;
			}
			ItemObj.SetParent (itemMoveTarget);
			// The sequence runs a 0.5 s move to the target, then the 1 s path. Join starts the 0.8
			// s rotation with the path, so the whole sequence ends at 1.5 s.
			sequence.Append(ItemObj.DOMove (itemMoveTarget.position, 0.5f))
				.Append(ItemObj.DOLocalPath(paths,1, PathType.Linear))
				.Join (ItemObj.DOLocalRotate (Vector3.zero, 0.8f))
			    .OnComplete(()=>{
					ItemObj.GetComponent<MeshRenderer> ().sortingOrder = 80;
					var boatcontrol = itemMoveTarget.parent.GetComponent<BaseBoatController> ();
					boatcontrol.acceleration=1;
					boatcontrol.moveSpeed = 10;
					boatcontrol.exploreForce = 0;

					// The Qidianzhuangzhi coroutine sets accelerationDirection back to 1, along
					// with the speed, collider, camera clamp and float area.
					boatcontrol.accelerationDirection = -1;

					boatcontrol.GetComponent<FloatingNewObject> ().floatingArea.y = 10.55f;
					Camera.main.GetComponent<CameraController> ().clampPosY = 0.67f;
					boatcontrol.GetComponent<SphereCollider> ().center = new Vector3 (0.52f, -1.7f, 0f);
					boatcontrol.GetComponent<SphereCollider> ().radius = 3f;
					// The coroutine waits 8 s, then 1 s, so the boat is restored 9 s after this
					// point.
					StartCoroutine (Qidianzhuangzhi (9f));
					});
			
		}else if(itemType==CollectionItemType.Tuijinzhuangzhi)
		{
			App.MgrAudio.Play ("get_scifi");
			StartCoroutine (PlayBrokeAnimation ());
			GetComponent<Floating> ().enabled = false;
			transform.GetChild (0).gameObject.SetActive (false);
			Transform ItemObj = transform.GetChild (1);
			currentItem = ItemObj;
			ItemObj.gameObject.SetActive (true);
			ItemObj.GetComponent<Animator> ().SetTrigger ("Equip");

			Sequence sequence = DOTween.Sequence ();

			Vector3[] paths = new Vector3[itemMoveTarget.childCount];
			for (int i = 0; i < itemMoveTarget.childCount; i++) {
				paths [i] =itemMoveTarget.GetChild(i).localPosition;
			}
			ItemObj.SetParent (itemMoveTarget);
			sequence.Append(ItemObj.DOMove (itemMoveTarget.position, 0.5f))
				.Append(ItemObj.DOLocalPath(paths,1, PathType.Linear))
				.Join (ItemObj.DOLocalRotate (Vector3.zero, 0.8f))
				.OnComplete(()=>{
					ItemObj.GetComponent<MeshRenderer> ().sortingOrder = 80;
					var boatcontrol = itemMoveTarget.parent.GetComponent<BaseBoatController> ();
					boatcontrol.acceleration=1;
					boatcontrol.moveSpeed = 10;
					boatcontrol.exploreForce = 0;

					StartCoroutine(MakeSpeedUp());
					App.MgrAudio.Play("scifi_power_up");
				});
		}
		
		// This runs for every item type, so types without a branch also stop colliding once they
		// arrive.
		GetComponent<BoxCollider> ().enabled = false;
	}

	IEnumerator Qidianzhuangzhi(float waitTime)
	{
		App.MgrAudio.Play ("scifi_power_up");
		var boat = itemMoveTarget.GetComponentInParent<BaseBoatController> ();
		currentItem.GetComponent<BoxCollider> ().enabled = false;
		yield return new WaitForSeconds (waitTime-1);
		currentItem.GetComponent<Animator> ().SetTrigger ("Xihuo");
		App.MgrAudio.Play ("scifi_turn_off");
		yield return new WaitForSeconds (1);
		// The item is parented to the camera and then tweened to world y -15 over 3 s.
		currentItem.SetParent (Camera.main.transform);	
		currentItem.DOMoveY (-15, 3, false).OnComplete(()=>{
			currentItem.gameObject.SetActive(false);
		});
		water.makeMoveWave = true;
		boat.SetWaveFX (true);
		boat.accelerationDirection = 1;
		boat.acceleration = 0.6f;
		boat.moveSpeed = 8;
		boat.exploreForce = 3;


		boat.GetComponent<FloatingNewObject> ().floatingArea.y = 4.97f;
		Camera.main.GetComponent<CameraController> ().clampPosY = 0f;
		boat.GetComponent<SphereCollider> ().center =Vector3.zero;
		boat.GetComponent<SphereCollider> ().radius =2.11f;
		// The horizontal input factor is cleared when the boat is restored.
		UserInput.horizontalFactor = 0;
	}

	IEnumerator MakeSpeedUp()
	{
		var boat = itemMoveTarget.GetComponentInParent<Scene3Boat> ();
		boat.alwaysCreateWave = true;
		var boatRb = itemMoveTarget.GetComponentInParent<Rigidbody> ();
		// Fifty steps of 0.1 s last about 5 s. Each step overwrites x velocity with 15 +
		// horizontalFactor × 5, for example 20 when the factor is 1 and 10 when it is -1. The y
		// and z components are kept.
		for (int i = 0; i < 50; i++) {
			boatRb.velocity = new Vector3(15+UserInput.horizontalFactor*5,boatRb.velocity.y,boatRb.velocity.z);
			yield return new WaitForSeconds (0.1f);
		}
		currentItem.GetComponent<Animator> ().SetTrigger ("Xihuo");
		App.MgrAudio.Play ("scifi_turn_off");
		yield return new WaitForSeconds (1);

		itemMoveTarget.GetComponentInParent<Scene3Boat> ().alwaysCreateWave = false;

		currentItem.SetParent (Camera.main.transform);	
		currentItem.DOMoveY (-15, 3, false);
		// These restore the acceleration, speed and force that were set when the tween completed.
		boat.acceleration=0.6f;
		boat.moveSpeed = 8;
		boat.exploreForce = 3;

	}

	/// <summary>
	/// Each sprite is shown for 0.1 s and the renderer is hidden at the end; an empty array hides
	/// it at once.
	/// </summary>
	IEnumerator PlayBrokeAnimation()
	{
		SpriteRenderer sprite =transform.GetComponent<SpriteRenderer> ();
		for (int i = 0; i < brokeAnimation.Length; i++) {
			sprite.sprite = brokeAnimation [i];
			yield return new WaitForSeconds (0.1f);
		}
		sprite.enabled = false;
	}
}
