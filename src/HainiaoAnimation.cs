/*
 * Drives one seabird through idle cries, a path flight that ends by deactivating it, a flight onto
 * the boat, and a flight off the boat that ends by destroying it. It uses the inherited ani
 * animator and path transforms. isAnimating keeps ResetHainiaoPos from moving the bird during the
 * path flight. leaveBoatFlag stops LeaveFromBoat from starting a second departure.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class HainiaoAnimation : BaseAnimalAnimation
{
    /// <summary>
    /// Captured in Start; ResetHainiaoPos puts the bird back here.
    /// </summary>
    Vector3 oldPos;

    /// <summary>
    /// True from StartAnimation until the path tween completes.
    /// </summary>
    bool isAnimating = false;

    /// <summary>
    /// Both leave methods set this, but only LeaveFromBoat checks it, so LeaveFromBoat does nothing
    /// once either departure has begun.
    /// </summary>
    bool leaveBoatFlag = false;

    int singlefly_sound;
    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        // The integer overload excludes the upper bound, so this yields 1, 2 or 3.
        singlefly_sound = Random.Range(1,4);
        oldPos = transform.position;
    }

    public void ResetHainiaoPos()
    {
        if (isAnimating) return;
        transform.position = oldPos;
    }

    public void StartCry()
    {
        // The first cry comes after a random 0–2 s delay, which staggers birds started in the same
        // frame; after that it repeats every 2 s.
        InvokeRepeating("HainiaoCry", Random.Range(0f,2f), 2);
    }

    void OnDisable()
    {
        // The cry loop is cancelled whenever the bird is disabled, including by the path flight's
        // end, so StartCry must run again to resume it.
        CancelInvoke("HainiaoCry");
    }

    void HainiaoCry()
    {
        // Each 2 s tick cries with roughly half probability.
        if(Random.value > 0.5f)
        {
            ani.SetTrigger("Cry");
            App.MgrAudio.MultPlay("bird_" + Random.Range(1, 4), 1f, 1f);
        }
    }

    public override void StartAnimation()
    {
        isAnimating = true;
        // Floating is switched off so it does not move the transform while the path tween runs.
        GetComponent<Floating>().enabled = false;
        ani.SetTrigger("Fly");
        CancelInvoke("HainiaoCry");
        App.MgrAudio.MultPlay("bird_fly", 1f, 1f);
        App.MgrTool.YieldMethod(0.5f, () =>
        {
            // All path points are copied as world positions, and the flight always lasts 5 s, so
            // speed grows with path length.
            Vector3[] mPathPoints = new Vector3[path.Length];
            for (int i = 0; i < path.Length; i++)
            {
                mPathPoints[i] = path[i].position;
            }

            transform.DOPath(mPathPoints, 5, PathType.Linear).OnComplete(() =>
            {
                gameObject.SetActive(false);
                isAnimating = false;
            });
        });
        
    }

    public override void MoveToBoat()
    {
        // Only the first three path entries are used, as local positions, so path needs at least
        // three.
        Vector3[] mPathPoints = new Vector3[3];
        for (int i = 0; i < 3; i++)
        {
            mPathPoints[i] = path[i].localPosition;
        }
        ani.SetTrigger("Flying");
        transform.DOLocalPath(mPathPoints, Random.Range(1.2f,2), PathType.Linear).OnComplete(() =>
        {
            ani.SetTrigger("Land");
            ani.SetTrigger("Cry");
            // Cries resume one second after landing.
            InvokeRepeating("HainiaoCry", 1, 2);
        });
    }

    public override void MoveAwayFromBoat()
    {
        PlayerStatus._instance.PlayKaixin2Animator();
        leaveBoatFlag = true;
        // Unparenting first makes the relative move world-space and stops the bird following the
        // boat.
        transform.SetParent(null);
        ani.SetTrigger("Fly");
        CancelInvoke("HainiaoCry");
        
        App.MgrAudio.MultPlay("single_fly" + Random.Range(1,4), 1f, 1f);

        // SetRelative offsets the bird by (-30, 10, 0) from its current spot over 6 s; the object
        // is then destroyed.
        transform.DOLocalMove(new Vector3(-30, 10, 0), 6).SetRelative().OnComplete(() => 
        {
            Destroy(gameObject);
        });
    }

    void SingleBirdFlySounds()
    {
        App.MgrAudio.MultPlay("single_fly" + Random.Range(1,4), 1f, 1f);
    }

    IEnumerator IE_BirdFlySound()
    {
        int flySoundIndex = 1;
        while(true)
        {
            App.MgrAudio.MultPlay("single_fly" + (flySoundIndex % 3), 1f, 1f);
            flySoundIndex++;
            var num = 1f;
            // The waits cycle 2 s, 1 s, 1.88 s, because the index is incremented before the check.
            if(flySoundIndex%3 == 1)
            {
                num = 1.88f;
            }
            else if(flySoundIndex % 3 == 2)
            {
                num = 2;
            }
            else if(flySoundIndex % 3 == 0)
            {
                num = 1f;
            }
            yield return new WaitForSeconds(num);
        }
    }

    public void LeaveFromBoat()
    {
        PlayerStatus._instance.PlayKaixin2Animator();
        if(!leaveBoatFlag)
        {
            leaveBoatFlag = true;
        }
        else
        {
            return;
        }

        transform.SetParent(null);
        ani.SetTrigger("Fly");
        CancelInvoke("HainiaoCry");
        
        App.MgrAudio.MultPlay("single_fly" + Random.Range(1,4), 1f, 1f);

        transform.DOLocalMove(new Vector3(-30, 10, 0), 6).SetRelative().OnComplete(() => 
        {
            Destroy(gameObject);
        });
    }
}
