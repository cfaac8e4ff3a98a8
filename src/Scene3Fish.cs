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
		while (!calledShark && base.gameObject.activeInHierarchy)
		{
			Collider[] array = Physics.OverlapSphere(base.transform.position, 5f);
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i].gameObject.name == "Shayu")
				{
					target = array[i].GetComponent<ShayuAnimation>();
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
		while (Mathf.Abs(target.transform.position.y - base.transform.position.y) < 3f)
		{
			if ((base.transform.position.x < target.transform.position.x && target.GetComponent<ShayuAnimation>().direction == 1) || (base.transform.position.x > target.transform.position.x && target.GetComponent<ShayuAnimation>().direction == -1))
			{
				target.GetComponent<ShayuAnimation>().MoveToFish(base.transform.position + new Vector3(0f, 1f));
				break;
			}
			yield return null;
		}
	}

	public void MakeFloating()
	{
		Rigidbody component = GetComponent<Rigidbody>();
		component.isKinematic = true;
		base.transform.DOLocalMoveY(0.35f, 2f).SetLoops(-1, LoopType.Yoyo).SetRelative()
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
