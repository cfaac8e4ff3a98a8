/*
 * Acts as a PlayerStatus subclass that registers itself as a static instance and drives its
 * Animator. Update fires Zhayan at random once actInterval has passed. The public Play methods
 * fire other triggers and start coroutines that play baby_dino6 at timed offsets. The Hujiu
 * coroutine is started by name so that StopHujiuSounds and PlayHuxiAnimator can stop it by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JianlongStatus : PlayerStatus
{
    public static JianlongStatus _instance;

    protected bool gameover;
    
    // Start is called before the first frame update
    void Start()
    {
        _instance = this;
        player = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        kaixinTime += Time.deltaTime;
        // Once time exceeds actInterval, each frame has a rateOfZhayanAndTaitou chance to fire;
        // time resets only when the trigger fires.
        if (time>actInterval && Random.value < rateOfZhayanAndTaitou)
        {
            player.SetTrigger("Zhayan");
            time = 0;
        }
    }

    public void PlayKaixinAnimator()
    {
        // This acts as a 1.5 s cooldown, so repeated calls inside that window are ignored.
        if(kaixinTime > 1.5f)
        {
            player.SetTrigger("Kaixin");
            kaixinTime = 0;
            App.MgrAudio.Play("baby_dino6", false, 1f, 1f);
        }
    }

    public void PlayHujiuAnimator()
    {
        player.SetTrigger("Hujiu");
        StartCoroutine("IE_PlayHujiu");
    }

    public void PlayHujiuSounds()
    {
        StartCoroutine("IE_PlayHujiu");
    }

    public void StopHujiuSounds()
    {
        StopCoroutine("IE_PlayHujiu");
    }

    /// <summary>
    /// The two clips start 0.586 s and 2.172 s after the coroutine begins.
    /// </summary>
    IEnumerator IE_PlayHujiu()
    {
        yield return new WaitForSeconds(0.586f);
        App.MgrAudio.Play("baby_dino6", false, 1f, 1f);
        yield return new WaitForSeconds(1.586f);
        App.MgrAudio.Play("baby_dino6", false, 1f, 1f);
    }

    IEnumerator IE_PlayGanxie()
    {
        // Any baby_dino6 already playing is removed, and the coroutine waits one physics step
        // before playing it again.
        App.MgrAudio.DestroyAudio("baby_dino6", 0f, false);
        yield return new WaitForFixedUpdate();
        App.MgrAudio.Play("baby_dino6", false, 1f, 1f);
        yield return new WaitForSeconds(2.267f);
        App.MgrAudio.Play("baby_dino6", false, 1f, 1f);
    }

    public void PlayGanxieAnimator()
    {
        StartCoroutine(PlayGanxieAni());
    }

    IEnumerator PlayGanxieAni()
    {
        // The Ganxie trigger and its sounds start half a second after the call.
        yield return new WaitForSeconds(0.5f);
        player.SetTrigger("Ganxie");
        StartCoroutine("IE_PlayGanxie");
    }

    public void PlayHuxiAnimator()
    {
        player.SetTrigger("Huxi");
        StopCoroutine("IE_PlayHujiu");
    }
}
