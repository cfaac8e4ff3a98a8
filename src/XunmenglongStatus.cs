/*
 * Drives Animator triggers and sounds for this creature and bobs its parent up and down. Start
 * caches the Animator, the parent and a random phase, so StartAction must run after Start; it
 * begins a Zhayan attempt every 3 s and the endless bobbing coroutine. PlayJinghuangAnimator
 * starts the repeating PlayJinghuangSound, which PlayKaixinAnimator, PlayYouyongAnimator and
 * PlayGanxieAnimator each cancel by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class XunmenglongStatus : MonoBehaviour
{
    private float radian;
    private Transform parent;
    public float radius = 0.02f;
    private float perRadian = 0.03f;
    private Animator player;
    // Use this for initialization
    void Start()
    {
        player = GetComponent<Animator>();
        parent = transform.parent;
        // A random starting phase, so the bob does not begin at the same point every time.
        radian = Random.Range(0f, 1f);
    }

    public void StartAction()
    {
        InvokeRepeating("PlayZhayanAnimator", 1f, 3f);
        StartCoroutine("MakeShake");
    }

    /// <summary>
    /// Adds radius·cos(radian) to the parent's y each fixed step, so position follows a sine wave
    /// with amplitude about radius/perRadian ≈ 0.67 units and a period of 2π/0.03 ≈ 209 physics
    /// steps.
    /// </summary>
    IEnumerator MakeShake()
    {
        while (true)
        {
            radian += perRadian;
            float dy = Mathf.Cos(radian) * radius;
            parent.position += new Vector3(0, dy, 0);
            yield return new WaitForFixedUpdate();
        }
    }

    public void PlayZhayanAnimator()
    {
        // About a 70% chance on each 3-second call.
        if (Random.value > 0.3f)
        {
            player.SetTrigger("Zhayan");
        }
    }

    public void PlayKaixinAnimator()
    {
        CancelInvoke("PlayJinghuangSound");
        player.SetTrigger("Kaixin");
        App.MgrAudio.Play("baby_dino5", false, 1f, 1f);
    }

    public void PlayJinghuangAnimator()
    {
        player.SetTrigger("Jinghuang");
        // Repeats every 1.333 s until cancelled; calling this again adds another repeat, and
        // CancelInvoke by name removes all of them.
        InvokeRepeating("PlayJinghuangSound", 0f, 1.333f);
    }

    void PlayJinghuangSound()
    {
        App.MgrAudio.MultPlay("baby_dino5", 1f, 1f);
    }

    public void PlayTiaoAnimator()
    {
        StartCoroutine(PlayTiaoAni());
    }

    public void PlayYouyongAnimator()
    {
        player.SetTrigger("Youyong");
        CancelInvoke("PlayJinghuangSound");
    }

    public void PlayHujiuAnimator()
    {
        player.SetTrigger("Hujiu");
        StartCoroutine("IE_PlayHujiu");
    }

    public void PlayGanxieAnimator()
    {
        CancelInvoke("PlayJinghuangSound");
        StartCoroutine(PlayGanxieAni());
    }

    IEnumerator PlayTiaoAni()
    {
        yield return new WaitForSeconds(0.3f);
        player.SetTrigger("Tiao");
        App.MgrAudio.Play("jump", false, 1f, 1f);
        App.MgrTool.YieldMethod(0.5f, () =>
        {
            StartCoroutine("IE_PlayGanxie");
        });
    }

    IEnumerator PlayGanxieAni()
    {
        App.MgrAudio.DestroyAudio("baby_dino5");
        yield return new WaitForSeconds(0.5f);
        player.SetTrigger("Ganxie");
        StartCoroutine("IE_PlayGanxie");
    }

    IEnumerator IE_PlayGanxie()
    {
        // Stops any baby_dino5 already playing before replaying it 0.7 s later.
        App.MgrAudio.DestroyAudio("baby_dino5");
        yield return new WaitForSeconds(0.7f);
        App.MgrAudio.MultPlay("baby_dino5", 1f, 1f);
        yield return new WaitForSeconds(2.267f);
    }

    /// <summary>
    /// Plays baby_dino5 three times, 2 s apart.
    /// </summary>
    IEnumerator IE_PlayHujiu()
    {
        App.MgrAudio.MultPlay("baby_dino5", 1f, 1f);
        yield return new WaitForSeconds(2f);
        App.MgrAudio.MultPlay("baby_dino5", 1f, 1f);
        yield return new WaitForSeconds(2f);
        App.MgrAudio.MultPlay("baby_dino5", 1f, 1f);
    }
}
