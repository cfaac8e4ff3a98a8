/*
 * Animates a fish with DOTween. StartAnimation resets it to the world position saved in Start and
 * sends it on one leap across the water. MoveToBoat re-parents it beside the boat target, hops it
 * on board and starts a repeating sound. MoveAwayFromBoat stops that sound, re-parents it under
 * the leave target, arcs it off, then splashes and destroys it; isFirstFeiyuLeaveBoat stops this
 * from running twice. Start must run first, because both jumps reset to positions it records.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class FeiyuAnimation : BaseAnimalAnimation
{
    public Transform boatTarget;
    public Transform leaveTarget;

    Vector3 originPos;
    Vector3 oldPos;

    public GameObject waterSplashFX;

    [HideInInspector]
    public bool isFirstFeiyuLeaveBoat;

    int feiyuNumber;
    void Start()
    {
        base.Start();
        // The local position is kept for JumpToBoat, which restores it after re-parenting under
        // boatTarget.parent; the world position is kept for FeiyuAction.
        originPos = transform.localPosition;
        oldPos = transform.position;
    }
    public override void MoveAwayFromBoat()
    {
        if (isFirstFeiyuLeaveBoat)
        {
            return;
        }
        CancelInvoke("PlayFeiyuOnboatSound");
        transform.SetParent(leaveTarget);
        // This drift runs at the same time as the vertical arc, giving 30 units left over 4
        // seconds.
        transform.DOLocalMoveX(-30, 4).SetRelative().SetEase(Ease.Linear);
        float height = UnityEngine.Random.Range(3, 4.5f);
        // The rise is relative to the current height, so a height of 4 lifts the fish 4 units in
        // 0.4 s before the fall starts.
        transform.DOLocalMoveY(height, 0.4f).SetRelative().SetEase(Ease.OutCubic).OnComplete(()=>
        {
            transform.DOLocalMoveY(-height*1.2f, 0.47f).SetEase(Ease.InSine).OnComplete(()=>
            {
                MakeWaterSplash();
                App.MgrAudio.MultPlay("fish_drop_" + UnityEngine.Random.Range(1, 4), 1, 1);
                // The two-second delay leaves time for the splash effect and the drop sound.
                Destroy(gameObject, 2);
            });
        });
        ani.SetTrigger("Tiao");
        ani.SetBool("OnBoat", false);
        isFirstFeiyuLeaveBoat = true;
    }

    public override void MoveToBoat()
    {
        StartCoroutine(JumpToBoat(2));
        feiyuNumber++;
    }

    public override void StartAnimation()
    {
        StartCoroutine(FeiyuAction());
    }

    IEnumerator JumpToBoat(float totalTime)
    {
        transform.SetParent(boatTarget.parent);
        transform.localPosition = originPos;
        transform.DOLocalMoveX(boatTarget.localPosition.x, totalTime).SetEase(Ease.Linear);
        // With totalTime 2, this waits 1.05 s; the two 0.47 s hops then end at about 1.99 s, just
        // as the horizontal move finishes.
        yield return new WaitForSeconds(totalTime - 0.95f);
        transform.DOLocalMoveY(boatTarget.localPosition.y + 2.5f, 0.47f).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            transform.DOLocalMoveY(boatTarget.localPosition.y, 0.47f).SetEase(Ease.InSine);
        });
        transform.GetComponent<BoxCollider>().enabled = true;
        ani.SetTrigger("Tiao");
        yield return new WaitForEndOfFrame();
        ani.SetBool("OnBoat", true);
        // Repeats every 0.667 s until MoveAwayFromBoat cancels it by this same method name.
        InvokeRepeating("PlayFeiyuOnboatSound", 0, 0.667f);

    }

    private void PlayFeiyuOnboatSound()
    {
        // The integer Range excludes its upper bound, so the suffix is 1 to 5.
        App.MgrAudio.Play("fish_jumpinto_"+UnityEngine.Random.Range(1, 6), false, 1, 1);

    }

    IEnumerator FeiyuAction()
    {
        transform.position = oldPos;
        // Moves 160 world units left over 10 seconds; the leap below happens during this move.
        transform.DOMoveX(-160, 10).SetRelative().SetEase(Ease.Linear);
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2f));
        float height = UnityEngine.Random.Range(3f, 4f);
        App.MgrAudio.MultPlay("fish_jump_" + UnityEngine.Random.Range(1, 4), 1, 1);
        transform.DOMoveY(height, 0.4f).SetRelative().SetEase(Ease.OutCubic).OnComplete(() => {
            transform.DOMoveY(-height, 0.4f).SetRelative().SetEase(Ease.InSine).OnComplete(() => {
                MakeWaterSplash();
                App.MgrAudio.MultPlay("fish_drop_" + UnityEngine.Random.Range(1, 4), 1, 1);
            });
            App.MgrTool.YieldMethod(6, () => {
                gameObject.SetActive(false);
            });
        });
        ani.SetTrigger("Tiao");

        yield break;
    }

    void MakeWaterSplash()
    {
        // Parenting the splash to the fish makes it follow the fish's movement until it is
        // destroyed 1.2 s later.
        GameObject splash = Instantiate(waterSplashFX, transform);
        splash.transform.localPosition = new Vector3(0.7f, 1, 0);
        Destroy(splash, 1.2f);
    }
}
