/*
 * Shatters the ice when an object named "Boat" touches it, by trigger or by collision. Each child
 * piece is released to physics. The first four pieces get scaled explosion forces, and the rest
 * are spun and faded out. Every child needs a Rigidbody and a BoxCollider, and children from index
 * 4 on also need a SpriteRenderer.
 */
using UnityEngine;
using DG.Tweening;

public class Scene6Ice : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {

    }

    public void IceBroke()
    {
        App.MgrAudio.Play("crash_ice");
        for (int i = 0; i < transform.childCount; i++)
        {
            Rigidbody rb = transform.GetChild(i).GetComponent<Rigidbody>();
            rb.isKinematic = false;
            transform.GetChild(i).GetComponent<BoxCollider>().enabled = true;
            // The force center is 2 units left of the ice, and the multiplier runs 1, 2, 3, 3 for
            // children 0 to 3. Child 2 therefore gets a force of 30 to 36.
            if (i < 4)
                transform.GetChild(i).GetComponent<Rigidbody>().AddExplosionForce(Random.Range(10f, 12f) * Mathf.Clamp(i + 1, 1, 3), transform.position + Vector3.left * 2, 7);
            else
            {
                transform.GetChild(i).GetComponent<Rigidbody>().AddExplosionForce(7, transform.position + Vector3.left * 2 + Vector3.down * 2, 7);
                transform.GetChild(i).GetComponent<Rigidbody>().AddTorque(Vector3.forward * 10000);
                transform.GetChild(i).GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 0), 3).SetEase(Ease.InExpo);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Boat")
        {
            IceBroke();
            // Turning the SphereCollider off stops that collider from breaking the ice a second
            // time.
            GetComponent<SphereCollider>().enabled = false;
        }
    }
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name == "Boat")
        {
            IceBroke();
            GetComponent<SphereCollider>().enabled = false;
            // The collision path also turns off Floating so the ice stops bobbing.
            GetComponent<Floating>().enabled = false;
        }
    }
}
