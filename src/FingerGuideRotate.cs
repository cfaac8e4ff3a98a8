/*
 * Loops a rotate-gesture hint for every entry in the inherited myFinger array. Each hand grows in,
 * its finger presses down and its point appears. The hand then swings along local X to length and
 * back while its depth tween plays. TipResetting snaps all of them to their start state and
 * restarts the coroutine, so the cycle repeats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/************* 手势指引 - 旋转 *************/
public class FingerGuideRotate : FingerGuideSlide {

    public void FingerGuideShow() {
        for (int i = 0; i < myFinger.Length; i++) {
            TweenScale fingerGuide = TweenScale.Begin(myFinger[i].hand, 0.5f, Vector3.one);
            fingerGuide.method = UITweener.Method.EaseInOut;
            myFinger[i].depthTween.to = new Vector3(0, 0, 0);
            myFinger[i].depthTween.to = new Vector3(0, depth, 0);
            myFinger[i].depthTween.duration = duration;
        }
        StartCoroutine(FingerGuideTweenPlay());
    }

    IEnumerator FingerGuideTweenPlay() {
        //操作指引停顿时间
        for (int i = 0; i < myFinger.Length; i++) {
            myFinger[i].finger.transform.DOScale(Vector3.one * 0.85f, 0.2f);
        }
        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < myFinger.Length; i++) {
            myFinger[i].fingerPoint.transform.DOScale(Vector3.one, 0.2f);
        }
        yield return new WaitForSeconds(0.3f);

        for (int i = 0; i < myFinger.Length; i++) {
            // Two Yoyo loops of duration / 2 give one out-and-back swing lasting duration; with
            // duration 1, the hand reaches length at 0.5 s and is home at 1 s.
            myFinger[i].hand.transform.DOLocalMoveX(length, duration / 2).SetEase(Ease.InOutSine).SetLoops(2, LoopType.Yoyo);
            myFinger[i].depthTween.PlayForward();
        }
        yield return new WaitForSeconds(0.2f);

        yield return new WaitForSeconds(duration);
        TipResetting();
    }

    protected void TipResetting() {
        for (int i = 0; i < myFinger.Length; i++) {
            myFinger[i].hand.transform.localPosition = Vector3.zero;
            myFinger[i].depthTween.ResetToBeginning();
            myFinger[i].finger.transform.localScale = Vector3.one;
            myFinger[i].fingerPoint.transform.localScale = Vector3.zero;
        }
        StartCoroutine(FingerGuideTweenPlay());
    }
}
