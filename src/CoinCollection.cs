/*
 * A coin collectible: reaching the target plays the collect animation, the trigger and the coin
 * sound, and arriving spawns the boat's collected effect, plays the player's animation and removes
 * the coin. OnHandTouch does nothing.
 */
using UnityEngine;
using DG.Tweening;

public class CoinCollection : BaseFloatingCollection
{
    public float dispearTime = 0.2f;

    public override void OnHandTouch()
    {
        
    }

    public override void OnTargetArrived()
    {
        DoCollectAnimation();
        transform.GetComponent<Animator>().SetTrigger("Collect");
        App.MgrAudio.MultPlay("coin");
    }
    public override void OnItemArrived()
    {
        transform.GetComponentInParent<BaseBoatController>().CreateCollectedFX();
        PlayerStatus._instance.PlayKaixinAnimator();
        Destroy(gameObject, dispearTime);
    }
    /// <summary>
    /// Unlike the overload without a collider, this one waits dispearTime and then deactivates the
    /// coin instead of destroying it, and it also nudges the collider's rigidbody downward.
    /// </summary>
    public override void OnItemArrived(Collider coll)
    {
        App.MgrTool.YieldMethod(dispearTime, () =>
       {
           coll.transform.GetComponentInParent<BaseBoatController>().CreateCollectedFX();
           PlayerStatus._instance.PlayKaixinAnimator();
           coll.transform.GetComponent<Rigidbody>().AddForce(Vector3.down * 5);
           gameObject.SetActive(false);
           App.MgrAudio.MultPlay("indextouch");
       }
       );     
    }
}
