/*
 * Drives an Animator through named triggers with timing gates and pairs some of them with
 * "baby_dino2" audio played through App.MgrAudio. StartAction must be called first: it begins a
 * repeating random "Zhayan" trigger and a coroutine that adds each frame's time to kaixinTime.
 * PlayKaixinAnimator and PlayTiaoyueAni both read that clock and the tiaoyueTime stamp, so calls
 * made too soon do nothing. PlayGanxieAnimator sets gameOver after a half-second delay, and from
 * then on both gated calls are blocked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JialongAnimation : MonoBehaviour {
    private float kaixinTime;
    private Animator player;
    public float kaixinInterval = 3.5f;
    private bool gameOver;

    private float tiaoyueTime;

    void Start() {
        player = GetComponent<Animator>();
    }

    public void StartAction() {
        // The first call comes after 1 s and then one every 3 s, and the 0.3 threshold lets about
        // 70% of those calls fire the trigger.
        InvokeRepeating("PlayZhayanAnimator", 1, 3);
        StartCoroutine(AddKaixinTime());
    }

    IEnumerator AddKaixinTime() {
        while (true) {
            kaixinTime += Time.deltaTime;
            yield return null;
        }
    }

    public void PlayZhayanAnimator() {
        if (Random.value > 0.3f) {
            player.SetTrigger("Zhayan");
        }
    }

    public void PlayKaixinAnimator() {
        // For example, with kaixinInterval 3.5, kaixinTime 4 and the last "Tiaoyue" 3 s ago, the
        // call passes; 40% of the time it then hands off to PlayTiaoyueAni, which checks the same
        // limits again.
        if (kaixinTime < kaixinInterval || gameOver || Time.time - tiaoyueTime < 2.5f) {
            return;
        }

        if (UnityEngine.Random.value > 0.6f) {
            player.SetTrigger("Kaixin");
            App.MgrAudio.MultPlay("baby_dino2", 1, 1);
        } else {
            PlayTiaoyueAni();
        }
        
        // The clock is reset on both branches, so the next trigger again needs kaixinInterval
        // seconds of accumulated time.
        kaixinTime = 0;
    }

    public void PlayHuxiAnimation() {
        player.SetTrigger("Huxi");
    }

    public void PlayHujiuAnimator() {
        player.SetTrigger("Hujiu");
        StartCoroutine("IE_PlayHujiu");

    }

    IEnumerator IE_PlayHujiu() {
        App.MgrAudio.MultPlay("baby_dino2", 1, 1);
        yield return new WaitForSeconds(2f);
        App.MgrAudio.MultPlay("baby_dino2", 1, 1);
        yield return new WaitForSeconds(2f);
        App.MgrAudio.MultPlay("baby_dino2", 1, 1);
        yield return new WaitForSeconds(2f);
        App.MgrAudio.MultPlay("baby_dino2", 1, 1);
    }

    IEnumerator IE_PlayGanxie() {
        // gameOver is set before the sounds start, and the running "baby_dino2" audio is destroyed
        // first so the sequence starts clean.
        gameOver = true;
        App.MgrAudio.DestroyAudio("baby_dino2");
        App.MgrAudio.MultPlay("baby_dino2", 1, 1);
        yield return new WaitForSeconds(2.267f);
        App.MgrAudio.MultPlay("baby_dino2", 1, 1);
        yield return new WaitForSeconds(2.267f);
        App.MgrAudio.MultPlay("baby_dino2", 1, 1);
    }

    public void PlayGanxieAnimator() {
        StartCoroutine(PlayGanxieAni());
    }

    public void PlayTiaoyueAni() {
        if (!gameOver && Time.time - tiaoyueTime > 2.5f && kaixinTime > kaixinInterval) {
            tiaoyueTime = Time.time;
            player.SetTrigger("Tiaoyue");
            App.MgrAudio.Play("baby_dino2");
        }
    }

    IEnumerator PlayGanxieAni() {
        yield return new WaitForSeconds(0.5f);
        player.SetTrigger("Ganxie");
        StartCoroutine("IE_PlayGanxie");
    }
}
