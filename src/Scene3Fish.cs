/*
 * Makes a fish bob on the water and lure a nearby shark: MakeFloating makes its rigidbody
 * kinematic, starts an endless relative bob and begins polling every half second for an object
 * named Shayu within 5 units. Once one is found, on each frame while the two stay within 3 units
 * vertically, the shark is sent to a point 1 unit above the fish as soon as the fish lies ahead of
 * it in its facing direction.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Scene3Fish : MonoBehaviour
{
	private bool isSelected;

	private bool calledShark;

	private ShayuAnimation target;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private IEnumerator FindShark()
	{
		while (!calledShark && gameObject.activeInHierarchy)
		{
			Collider[] colliders = Physics.OverlapSphere(transform.position, 5f);
			for (int i = 0; i < colliders.Length; i++)
			{
				if (colliders[i].gameObject.name == "Shayu")
				{
					target = colliders[i].GetComponent<ShayuAnimation>();
					StartCoroutine(LetShayuMove());
					calledShark = true;
					yield break;
				}
			}
			yield return new WaitForSeconds(0.5f);
		}
	}

	private IEnumerator LetShayuMove()
	{
		while (Mathf.Abs(target.transform.position.y - transform.position.y) < 3f)
		{
			if ((transform.position.x < target.transform.position.x && target.direction == 1) || (transform.position.x > target.transform.position.x && target.direction == -1))
			{
				target.MoveToFish(transform.position + new Vector3(0f, 1f));
				break;
			}
			yield return null;
		}
	}

	public void MakeFloating()
	{
		GetComponent<Rigidbody>().isKinematic = true;
		transform.DOLocalMoveY(0.35f, 2f).SetLoops(-1, LoopType.Yoyo).SetRelative()
			.SetEase(Ease.OutSine);
		StartCoroutine(FindShark());
	}

	private void OnTriggerStay(Collider other)
	{
		if (other.name == "WaterPlane")
		{
			GetComponent<Rigidbody>().AddForce(new Vector3(-0.015f, 0.57f, 0f));
		}
	}
}
