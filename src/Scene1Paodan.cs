/*
 * Hides its own object as soon as its trigger collider touches an object named BottomPlane.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Scene1Paodan : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.name == "BottomPlane")
        {
            gameObject.SetActive(false);
        }
    }
}
