/*
 * Plays the hit animation and a sound picked by the remaining hit count; other code reaches it
 * through the static instance set in Start.
 */
using UnityEngine;

public class ZhangyuInstance : MonoBehaviour {

    public static ZhangyuInstance _instance;
    [Tooltip("最大可被击中数")]
    public int maxHitNum;
    private Animator ani;
    // Use this for initialization
    public void Start()
    {
        _instance = this;

        ani = GetComponent<Animator>();
    }

    public void OnHit() {
        ani.SetTrigger("OnHit");

        if (maxHitNum == 3)
        {
            App.MgrAudio.Play("hit_octopus_1");
        }
        else if (maxHitNum == 2) {
            App.MgrAudio.Play("hit_octopus_2");
        }
        else if(maxHitNum == 1)
        {
            App.MgrAudio.Play("hit_octopus_3");
            App.MgrAudio.Play("escape");
        }

        // Once the count drops below 1, no branch matches, so later hits only fire the animation
        // trigger.
        maxHitNum--;
    }
}
