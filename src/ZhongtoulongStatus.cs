/*
 * Drives a character's Animator through named triggers and pairs some of them with the baby_dino3
 * sound through App.MgrAudio. Start must run first to cache the Animator, because every Play
 * method uses it. StartAction begins a repeating random trigger, while the other public methods
 * fire a trigger once, some adding coroutines that replay the sound on a timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ZhongtoulongStatus : MonoBehaviour
{
    private Animator player;

    // Use this for initialization
    void Start()
    {
        player = GetComponent<Animator>();
    }

    public void StartAction()
    {
        // Runs PlayZhayanAnimator after 1 second, then every 3 seconds until cancelled.
        InvokeRepeating("PlayZhayanAnimator", 1f, 3f);
    }

    public void PlayZhayanAnimator()
    {
        var rnd = Random.value;
        // Random.value lies between 0 and 1, so about 70% of calls fire the trigger.
        if (rnd > 0.3f)
        {
            player.SetTrigger("Zhayan");
        }
    }

    public void PlayKaixinAnimator()
    {
        player.SetTrigger("Kaixin");
        App.MgrAudio.Play("baby_dino3", false);
    }

    public void PlayJinghuangAnimator()
    {
        var rnd = Random.value;
        // Splits roughly evenly between the two trigger variants.
        if (rnd > 0.5)
        {
            player.SetTrigger("Jinghuang1");
        }
        else
        {
            player.SetTrigger("Jinghuang2");
        }
        App.MgrAudio.Play("baby_dino3", false);
    }

    public void PlayHujiuAnimator()
    {
        player.SetTrigger("Hujiu");
        // Starting the coroutine by name lets StopCoroutine end it with the same string.
        StartCoroutine("IE_PlayHujiu");
    }

    public void PlayHuxiAnimator()
    {
        player.SetTrigger("Huxi");
    }

    public void PlayGanxieAnimator()
    {
        StartCoroutine(PlayGanxieAni());
    }

    IEnumerator PlayGanxieAni()
    {
        // Delays the trigger by half a second after the call.
        yield return new WaitForSeconds(0.5f);
        player.SetTrigger("Ganxie");
        StartCoroutine("IE_PlayGanxie");
    }

    IEnumerator IE_PlayHujiu()
    {
        App.MgrAudio.MultPlay("baby_dino3");
        // Five plays spaced 1.4 seconds apart, spanning 5.6 seconds in all.
        yield return new WaitForSeconds(1.4f);
        App.MgrAudio.MultPlay("baby_dino3");
        yield return new WaitForSeconds(1.4f);
        App.MgrAudio.MultPlay("baby_dino3");
        yield return new WaitForSeconds(1.4f);
        App.MgrAudio.MultPlay("baby_dino3");
        yield return new WaitForSeconds(1.4f);
        App.MgrAudio.MultPlay("baby_dino3");
    }

    IEnumerator IE_PlayGanxie()
    {
        // Calls DestroyAudio on baby_dino3 before two plays 2.3 seconds apart.
        App.MgrAudio.DestroyAudio("baby_dino3", 0, false);
        App.MgrAudio.MultPlay("baby_dino3");
        yield return new WaitForSeconds(2.3f);
        App.MgrAudio.MultPlay("baby_dino3");
    }
}
