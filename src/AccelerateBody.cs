/*
 * A MonoBehaviour whose Start and Update hooks are both empty, so it does nothing.
 */
using UnityEngine;

public class AccelerateBody : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
