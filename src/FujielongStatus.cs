/*
 * Drives a creature's Animator and its "baby_dino1" sound from timers and public calls. Update
 * adds frame time to three timers, and after actInterval it either blinks or, once both cooldowns
 * have passed, plays Jinghuang. Kaixin and Fennu each require both timers to be past their limits,
 * so each one also blocks the other for a while. PlayGanxieAnimator sets gameOver, which stops
 * Fennu and Kaixin for good.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 富吉隆状态
/// </summary>
public class FujielongStatus : JianlongStatus
{
    public static FujielongStatus _instance;

    /// <summary>
    /// Seconds since the last Fennu; Fennu, Kaixin and Jinghuang need it above
    /// playFennuAniInterval.
    /// </summary>
    float fennuTime = 0;

    float jinghuangTime = 0;

    /// <summary>
    /// 结束
    /// </summary>
    bool gameOver = false;

    /// <summary>
    /// 两次愤怒动画的间隔时间
    /// </summary>
    public float playFennuAniInterval = 5;

    void Start()
    {
        // Other scripts reach this component through the static _instance, so a later instance
        // replaces an earlier one.
        _instance = this;
        player = GetComponent<Animator>();
    }

    void Update()
    {
        time += Time.deltaTime;
        fennuTime += Time.deltaTime;
        kaixinTime += Time.deltaTime;

        if (time > actInterval)
        {
            // Random.value lies in [0, 1], so a rate of 0.3 picks Zhayan about three times in ten.
            if (Random.value < rateOfZhayanAndTaitou)
            {
                player.SetTrigger("Zhayan");
                time = 0;
            }
            else
            if (kaixinTime > 2.5f && fennuTime > playFennuAniInterval)
            {
                player.SetTrigger("Jinghuang");

                //新加，用来鸣叫
                App.MgrAudio.DestroyAudio("baby_dino1");
                App.MgrTool.YieldMethod(0.2f, () =>
                {
                    App.MgrAudio.Play("baby_dino1");
                });

                time = 0;
            }
        }
    }


    /// <summary>
    /// 催首
    /// </summary>
    public void PlayHujiuAnimator()
    {
        player.SetTrigger("Hujiu");
        PlayHujiuSounds();
    }
    /// <summary>
    /// 催首
    /// </summary>
    public void PlayHujiuSounds()
    {
        // The coroutine is started by its name, so renaming IE_PlayHujiu stops the sound without
        // any compile error.
        StartCoroutine("IE_PlayHujiu");
    }

    IEnumerator IE_PlayHujiu()
    {
        App.MgrAudio.MultPlay("baby_dino1");
        yield return new WaitForSeconds(1.3f);
        App.MgrAudio.MultPlay("baby_dino1");
        yield return new WaitForSeconds(1.3f);
        // Three calls spaced 1.3 s apart make the sound last about 2.6 s after the trigger.
        App.MgrAudio.Play("baby_dino1");

    }

    IEnumerator IE_PlayGanxie()
    {
        App.MgrAudio.DestroyAudio("baby_dino1");
        // Waiting one frame lets the stopped clip end before the two new plays start.
        yield return new WaitForEndOfFrame();

        App.MgrAudio.MultPlay("baby_dino1");
        yield return new WaitForSeconds(2.267f);
        App.MgrAudio.MultPlay("baby_dino1");
    }
    /// <summary>
    /// 愤怒
    /// </summary>
    public void PlayFennuAnimator()
    {
        if (fennuTime > playFennuAniInterval && !gameOver && kaixinTime > 2.5f)
        {
            player.SetTrigger("Fennu");
            fennuTime = 0;

            App.MgrAudio.DestroyAudio("baby_dino1");
            App.MgrTool.YieldMethod(0.2f, () =>
            {
                App.MgrAudio.Play("baby_dino1");
            });
        }
    }

    /// <summary>
    /// 感谢
    /// </summary>
    public void PlayGanxieAnimator()
    {
        gameOver = true;
        // gameOver and gameover are separate fields; the trigger and coroutine run only while
        // gameover is still false.
        if (!gameover)
        {
            player.SetTrigger("Ganxie");
            player.SetBool("Gameover", true);
            StartCoroutine("IE_PlayGanxie");
        }
        gameover = true;
    }

    /// <summary>
    /// 开心
    /// </summary>
    public void PlayKaixinAnimator()
    {
        if (kaixinTime > 2.5f && !gameOver && fennuTime > playFennuAniInterval)
        {
            player.SetTrigger("Kaixin");
            kaixinTime = 0;

            App.MgrAudio.DestroyAudio("baby_dino1");
            App.MgrTool.YieldMethod(0.2f, () =>
            {
                App.MgrAudio.Play("baby_dino1");
            });
        }
    }
}
