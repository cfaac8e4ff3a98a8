/*
 * Spins the object about the back axis at rotateSpeedRate times 400 degrees per second.
 */
using UnityEngine;

public class Luoxuanjiang : MonoBehaviour {

    [Range(-1f, 1f)]
    public float rotateSpeedRate = 1f;
 
    void Start () {
		
	}
	
	void Update () {
        transform.Rotate(Vector3.back * Time.deltaTime * rotateSpeedRate * 400f);

    }
}
