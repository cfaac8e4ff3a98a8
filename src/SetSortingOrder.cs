/*
 * Sets this object's MeshRenderer sorting order at start, and skips objects that have none.
 */
using UnityEngine;

public class SetSortingOrder : MonoBehaviour {

    public int order;

    // Use this for initialization
    void Start () {
        MeshRenderer mr = GetComponent<MeshRenderer>();
        if (null == mr)
            return;

        mr.sortingOrder = order;
		
	}
	

}
