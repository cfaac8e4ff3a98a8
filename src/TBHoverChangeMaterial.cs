/*
 * Swaps this renderer's material to hoverMaterial on hover enter, and on any other phase back to
 * the material cached in Start.
 */
using UnityEngine;

public class TBHoverChangeMaterial : MonoBehaviour {
	public Material hoverMaterial;
	Material normalMaterial;

	void Start () {
		normalMaterial = GetComponent<Renderer>().sharedMaterial;	
	}

	void OnFingerHover( FingerHoverEvent e )
	{
		if( e.Phase == FingerHoverPhase.Enter )
		{
			GetComponent<Renderer>().sharedMaterial = hoverMaterial;
		}
		else
		{
			GetComponent<Renderer>().sharedMaterial = normalMaterial;
		}
	}
}
