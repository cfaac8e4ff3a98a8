/*
 * On hover enter, scales this object to hoverScaleFactor times its Start-time scale, so (1,2,1)
 * becomes (1.5,3,1.5); any other phase restores it.
 */
using UnityEngine;

public class TBHoverChangeScale : MonoBehaviour {
	public float hoverScaleFactor = 1.5f;
	Vector3 originalScale = Vector3.one;

	void Start () {
		originalScale = transform.localScale;	
	}

	void OnFingerHover( FingerHoverEvent e )
	{
		if( e.Phase == FingerHoverPhase.Enter )
		{
			transform.localScale = hoverScaleFactor * originalScale;
		}
		else
		{
			transform.localScale = originalScale;
		}
	}
}
