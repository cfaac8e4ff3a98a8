/*
 * Loops a hint-hand animation for each myFinger entry. After a one-second delay the hands scale
 * in. A coroutine then grows each finger and fingertip, slides each hand by length along x while
 * its depth tween plays, and after duration resets the poses and runs again. OnEnable restores the
 * start pose, OnDisable cancels the pending show and coroutine, and FingerGuideDestroy fades the
 * child sprites and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FingerGuideSlide : MonoBehaviour
{

    //左右提示使用的UIButton，TweenPosition播放方式設為「再生」(不要使用「再生來回」)
    public MyFinger[] myFinger;
    /// <summary>
    /// Filled only by FingerGuideDestroy, with every SpriteRenderer under this object.
    /// </summary>
    SpriteRenderer[] allSprites;

    //提示手的位移距離
    public float length = 10f;
    //提示手深度的位移距離
    public float depth = 3f;
    //提示手深度的位移持續時間
    public float duration = 1f;

    void OnEnable()
    {
        //將TweenPosition關閉，避免一開始就開始tween動畫可是透明度為0的狀況
        //初始化
        for (int i = 0; i < myFinger.Length; i++)
        {
            myFinger[i].depthTween.enabled = false;
            myFinger[i].hand.transform.localScale = Vector3.zero;
            myFinger[i].hand.transform.localPosition = Vector3.zero;

            myFinger[i].finger.transform.parent.rotation = Quaternion.Euler(0, 0, 0);
            myFinger[i].fingerPoint.transform.localScale = Vector3.zero;
            myFinger[i].finger.transform.localScale = Vector3.one;
            myFinger[i].depthTween.ResetToBeginning();
        }

        // Invoked by name, and OnDisable cancels by the same string, so both must follow the
        // method's name.
        Invoke ("FingerGuideShow", 1);
        
    }

    void OnDisable()
    {
        CancelInvoke("FingerGuideShow");
        StopAllCoroutines();
        for (int i = 0; i < myFinger.Length; i++)
        {
            myFinger[i].depthTween.enabled = false; //手指深度關閉
            // GetComponent returns null while the hand has no TweenPosition, such as before its
            // first slide; the empty catch swallows the resulting exception.
            try
            {
                myFinger[i].hand.GetComponent<TweenPosition>().enabled = false;     //手指平面關閉
            }
            catch (System.Exception)
            {
            }
        }
    }
    public void FingerGuideShow() //提示手開啟
    {
        for (int i = 0; i < myFinger.Length; i++)
        {
            // This 0.5 s scale-in ends when the coroutine's first 0.5 s wait does.
            TweenScale.Begin(myFinger[i].hand, 0.5f, Vector3.one).method = UITweener.Method.EaseInOut;


            myFinger[i].depthTween.from = new Vector3(0, 0, 0);        //手指深度初始位置
            myFinger[i].depthTween.to = new Vector3(0, depth, 0);    //手指深度結束位置
            myFinger[i].depthTween.duration = duration;        //手指深度持續時間
        }

        // Unity will not start a coroutine on an inactive object, and this public method can be
        // called while inactive.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(FingerGuideTweenPlay());
        }
        
    }
	 /// <summary>
	 /// With duration 1 and two fingers, a pass takes 0.5 + 0.1 + 0.3 s of scaling, then slides
	 /// started 0.2 s apart (0.4 s), then 1 s before TipResetting, about 2.3 s in all.
	 /// </summary>
	 IEnumerator FingerGuideTweenPlay() //提示手的整體TweenPlay
    {
        yield return new WaitForSeconds(0.5f);

        //開啟手指和手掌的縮放動畫，會依序開啟
        for (int i = 0; i < myFinger.Length; i++)
        {
           TweenScale.Begin(myFinger[i].finger, 0.2f, Vector3.one * 0.85f);
        }
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < myFinger.Length; i++)
        {
            TweenScale.Begin(myFinger[i].fingerPoint, 0.2f, Vector3.one);
        }
        yield return new WaitForSeconds(0.3f);

        for (int i = 0; i < myFinger.Length; i++)
        {
            TweenPosition.Begin(myFinger[i].hand, duration, new Vector3(length, 0, 0)).method = UITweener.Method.EaseInOut;
            myFinger[i].depthTween.PlayForward();
            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(duration);

        // Each pass ends right after starting the next, so only one of these coroutines runs at a
        // time.
        TipResetting();

    }

    /// <summary>
    /// Restarts the cycle, so the loop never ends on its own. It stops only when the object or
    /// this script is disabled, or destroyed.
    /// </summary>
    protected void TipResetting()       //會重置一些手的初始值
    {
        for (int i = 0; i < myFinger.Length; i++)
        {
            myFinger[i].hand.transform.localPosition = Vector3.zero;
            myFinger[i].depthTween.ResetToBeginning();
            myFinger[i].finger.transform.localScale = Vector3.one;
            myFinger[i].fingerPoint.transform.localScale = Vector3.zero;
            
        }
        StartCoroutine(FingerGuideTweenPlay());

    }

    public void FingerGuideDestroy()
    {
        allSprites = transform.GetComponentsInChildren<SpriteRenderer>();

        for (int i = 0; i < allSprites.Length; i++)
        {
            TweenAlpha.Begin(allSprites[i].gameObject, 0.3f, 0);
        }
        // The delay equals the fade time, so the object goes once its sprites reach alpha 0.
        Destroy(gameObject, 0.3f);
    }

}
