/*
 * Bobs the object up and down around a base point on a cosine wave and, if rotate is set, rocks it
 * about Z on a sine wave with the same phase. When targetTransform is set, it replaces the base
 * point every frame.
 */
using UnityEngine;
public class Floating : MonoBehaviour
{
     [Tooltip("浮动目标点")]public Transform targetTransform;
     private float radian;
     private Vector3 oldPos;
     private float rotation;
     public bool rotate=true;
     public float perRadian=0.03f;
     public float radius=0.8f; 
	// Use this for initialization
	void Start ()
    {
        oldPos = transform.position;
        // A random start phase keeps several bobbing objects out of step.
        radian = Random.Range(0.0f, 10.0f);
        rotation = Random.Range(2.0f, 6.0f);
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (targetTransform)
        {
            oldPos = targetTransform.position;
        }
        radian += perRadian;
        float dy = Mathf.Cos(radian)*radius;
        transform.position = oldPos + new Vector3(0f,dy,0f);
        if (rotate)
        {
            RandomRotate(radian);
        }
        
    }

    void RandomRotate(float update)
    {
        float dy = Mathf.Sin(update)*rotation;
        // The tilt swings between plus and minus rotation degrees, a value picked once between 2
        // and 6.
        transform.rotation = Quaternion.Euler(0,0,dy);
    }
}
