/*
 * Treasure box that the player taps once to open. Tapping hides the box sprite, shows all its
 * children, and spawns coins one by one at the box that fly to the shared collectionTarget.
 * isCollected stops a second tap from opening it again and keeps the finger guide hidden
 * afterwards.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 宝箱
/// </summary>
public class TreasureboxCollection : BaseFloatingCollection
{
	public GameObject coinPrefab;
	public GameObject fingerGuideClick;

	[Tooltip("生产金币的数量")]
	public int createCoinsNumber = 7;
	[Tooltip("生成金币的间隔时间")]
	public float createInterval = 0.1f;

	protected void Start()
	{
		tapRecognizer = GetComponent<TapRecognizer>();
		// The tap handler is subscribed only when touchToCollect is set; otherwise opening must
		// come from calling OnHandTouch.
		if (touchToCollect)
		{
			tapRecognizer.OnGesture += OnHandTap;
		}
	}

	protected void OnHandTap(TapGesture e)
	{
		GameObject selection = e.Selection;
		if (null != selection)
		{
			if (e.Selection == gameObject)
			{
				if (!isCollected)
				{
					OnHandTouch ();
					// isCollected is set after opening, so repeated taps do nothing.
					isCollected = true;
					fingerGuideClick.SetActive (false);
				}
			}
		}
	}

	public void ShowFingerGuideClick(){
		if (!isCollected) {
			fingerGuideClick.SetActive (true);
		}
	}

	public override void OnHandTouch()
	{
		App.MgrAudio.Play ("open_wood_box" , false ,1 ,1);
		GetComponent<SpriteRenderer> ().enabled = false;
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild (i).gameObject.SetActive (true);
		}
		StartCoroutine(CreateCoins(createInterval));
	}


	IEnumerator CreateCoins(float interval)
	{
		for (int i = 0; i < createCoinsNumber; i++)
		{
			GameObject go = GameObject.Instantiate(coinPrefab, transform.position, Quaternion.identity) as GameObject;
			CoinCollection com = go.GetComponent<CoinCollection>();
			// Sorting order 48 draws the coins above the opened box.
			go.GetComponent<SpriteRenderer> ().sortingOrder = 48;
			com.isAutoCollect = false;
			com.collectionTarget =collectionTarget;
			// Auto-collect is off and OnTargetArrived is called at once, so each coin heads to the
			// target as soon as it spawns.
			com.OnTargetArrived();

			// With 7 coins at 0.1 s, the last one spawns about 0.6 s after the first.
			yield return new WaitForSeconds(interval);
		}
	}

	public override void OnItemArrived()
	{

	}

	public override void OnTargetArrived()
	{

	}

	public override void OnItemArrived(Collider coll)
	{

	}
}
