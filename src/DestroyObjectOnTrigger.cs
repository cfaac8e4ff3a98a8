/*
 * Destroys any game object whose collider enters this object's trigger.
 */
using UnityEngine;

public class DestroyObjectOnTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider _collider)
    {
        //销毁碰撞到的物体
        Destroy(_collider.gameObject);
    }
}
