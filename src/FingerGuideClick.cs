/*
 * Shows a single-tap gesture hint. On enable the object shrinks to zero scale, and after one
 * second it grows to full size. Its finger, point and two circle children then play their preset
 * scale and fade tweens. FingerGuideDestroy fades every child sprite out and removes the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/************* 手势指引 - 单点 *************/
public class FingerGuideClick : MonoBehaviour {

    public GameObject finger;
    public GameObject fingerPoint;
    public GameObject circular1;
    public GameObject circular2;
    SpriteRenderer[] allSprites;

    void Start() {

    }

    void OnEnable() {
        // Starting at zero keeps the hint hidden during the one-second wait before FingerGuideShow
        // scales it up.
        transform.localScale = Vector3.zero;
        this.Invoke("FingerGuideShow", 1);
    }

    /// <summary>
    /// 手势出现流程
    /// </summary>
    public void FingerGuideShow() {
        TweenScale fingerGuide = TweenScale.Begin(this.gameObject, 0.5f, Vector3.one);
        fingerGuide.method = UITweener.Method.EaseInOut;
        // The 0.5 delay equals the grow tween's length, so the child tweens are timed to start as
        // the object reaches full size.
        App.MgrTool.YieldMethod(0.5f, () => {
            finger.GetComponent<TweenScale>().PlayForward();
            fingerPoint.GetComponent<TweenScale>().PlayForward();
            fingerPoint.GetComponent<TweenAlpha>().PlayForward();
            circular1.GetComponent<TweenScale>().PlayForward();
            circular1.GetComponent<TweenAlpha>().PlayForward();
            circular2.GetComponent<TweenScale>().PlayForward();
            circular2.GetComponent<TweenAlpha>().PlayForward();
        });
    }

    IEnumerator FingerGuideTweenPlay() {
        //操作指引停顿时间
        yield return new WaitForSeconds(0.5f);

        finger.GetComponent<TweenScale>().PlayForward();
        fingerPoint.GetComponent<TweenScale>().PlayForward();
        fingerPoint.GetComponent<TweenAlpha>().PlayForward();
        circular1.GetComponent<TweenScale>().PlayForward();
        circular1.GetComponent<TweenAlpha>().PlayForward();
        circular2.GetComponent<TweenScale>().PlayForward();
        circular2.GetComponent<TweenAlpha>().PlayForward();
    }

    /// <summary>
    /// 手势消失
    /// </summary>
    public void FingerGuideDestroy() {
        allSprites = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < allSprites.Length; i++) {
            TweenAlpha tweenAlpha = TweenAlpha.Begin(allSprites[i].gameObject, 0.3f, 0);
        }
        // Destroying after the same 0.3 s as the fades lets each sprite reach alpha 0 first.
        Destroy(this.gameObject, 0.3f);
    }
}
