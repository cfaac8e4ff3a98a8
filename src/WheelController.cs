/*
 * Turns touches into rotation of this object and changes to manager.wheelNumber. EnableFinger
 * subscribes four handlers, and each finger-down picks a mode by screen half: the left half uses
 * rotate mode, where circling around the object's screen position winds or unwinds, and the right
 * half uses drag mode, where dragging leftward winds. Both drag handlers stay subscribed, and each
 * returns at once unless the mode matches. Finger-up starts MinusWheelNumber, which unwinds each
 * frame, and the next finger-down or DisableFinger stops it by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WheelController : MonoBehaviour
{
    public Scene4Manager manager;
    public UserInput userInput;
    public float rotateSpeed = 50;
    [Tooltip("松开触摸时，恐龙后退速度比例")]
    public float releaseRate = 1;

    private Vector3 oldDir;
    private float oldPosX;
    /// <summary>
    /// Time.time of the last PlayJinghuangAnimator call, so it plays at most once per 2 seconds: if
    /// it last played at 10 s, a release at 11.5 s skips it and one at 12.1 s plays it.
    /// </summary>
    private float jinghuangCD = 0;
    private bool useRotateMode = false;

    public void EnableFinger()
    {
        userInput.dragRecognizer.OnGesture += DragRecognizer_Wheel;
        userInput.dragRecognizer.OnGesture += DragRecognizer_Drag;
        userInput.fingerDown.OnFingerDown += FingerDown_Wheel;
        userInput.fingerUp.OnFingerUp += FingerUp_Wheel;
    }

    private void FingerUp_Wheel(FingerUpEvent eventData)
    {
        if (Time.time - jinghuangCD > 2)
        {
            manager.m_xunmenglong.PlayJinghuangAnimator();
            jinghuangCD = Time.time;
        }
        // Started by string so that FingerDown_Wheel and DisableFinger can stop it with
        // StopCoroutine by the same name.
        StartCoroutine("MinusWheelNumber");
        App.MgrAudio.DestroyAudio("haul_back");
    }
    private void FingerDown_Wheel(FingerDownEvent eventData)
    {
        if (eventData.Position.x < Screen.width / 2f)
        {
            useRotateMode = true;
        }
        else
        {
            useRotateMode = false;
        }
        App.MgrAudio.DestroyAudio("release");
        manager.m_xunmenglong.PlayYouyongAnimator();
        StopCoroutine("MinusWheelNumber");
        // Baseline for drag mode, moved only when the finger goes further left.
        oldPosX = eventData.Position.x;
    }

    public void DisableFinger()
    {
        userInput.dragRecognizer.OnGesture -= DragRecognizer_Wheel;
        userInput.dragRecognizer.OnGesture -= DragRecognizer_Drag;
        userInput.fingerDown.OnFingerDown -= FingerDown_Wheel;
        userInput.fingerUp.OnFingerUp -= FingerUp_Wheel;
        StopCoroutine("MinusWheelNumber");
    }
    /// <summary>
    /// Each frame rotates forward and subtracts 0.01 × releaseRate while wheelNumber is positive,
    /// so with releaseRate 1 a value of 0.5 unwinds in about 50 frames and can end slightly below
    /// zero.
    /// </summary>
    IEnumerator MinusWheelNumber()
    {
        while (manager.wheelNumber > 0)
        {
            transform.Rotate(Vector3.forward * Time.deltaTime * rotateSpeed * releaseRate);
            manager.wheelNumber -= 0.01f * releaseRate;
            App.MgrAudio.Play("release", false, 1f, 1f);
            if (manager.wheelNumber <= 0.01f)
            {
                App.MgrAudio.DestroyAudio("release");
            }
            yield return null; ;
        }
    }
    void DragRecognizer_Drag(DragGesture gesture)
    {
        if (useRotateMode)
        {
            return;
        }
        // Rightward motion is ignored and leaves oldPosX alone, so after moving right the finger
        // must pass its earlier leftmost point before it winds again.
        if (gesture.Position.x < oldPosX)
        {
            transform.Rotate(Vector3.back * Time.deltaTime * rotateSpeed);
            manager.wheelNumber += 0.07f;
            oldPosX = gesture.Position.x;
            App.MgrAudio.Play("haul_back", false, 1f, 1f);
        }
    }
    void DragRecognizer_Wheel(DragGesture gesture)
    {
        if (!useRotateMode)
        {
            return;
        }
        Vector3 centerPos = Camera.main.WorldToScreenPoint(transform.position);
        Vector3 dir = new Vector3(gesture.Position.x - centerPos.x, gesture.Position.y - centerPos.y, 0);
        // The z of the cross product is |a|·|b|·sin(angle), so its sign gives the turn direction
        // in screen space and the threshold depends on both radius and angle: at 200 px from the
        // center, 1000 needs about 1.4° of turn.
        float cross = Vector3.Cross(oldDir, dir).z;
        if (Mathf.Abs(cross) > 1000)
        {
            // Counterclockwise turns unwind, but only while wheelNumber is positive; clockwise
            // turns wind by 0.03 per event.
            if (cross > 0 && manager.wheelNumber > 0f)
            {
                transform.Rotate(Vector3.forward * Time.deltaTime * rotateSpeed);
                manager.wheelNumber -= 0.01f;
                App.MgrAudio.Play("haul_back", false, 1f, 1f);
            }
            else if (cross < 0)
            {
                transform.Rotate(Vector3.back * Time.deltaTime * rotateSpeed);
                manager.wheelNumber += 0.03f;
                App.MgrAudio.Play("haul_back", false, 1f, 1f);
            }
            else if (cross == 0)
            {
                App.MgrAudio.DestroyAudio("haul_back");
            }
        }
        else
        {
            // Motion below the threshold slowly decays wheelNumber by 0.003 per drag event.
            if(manager.wheelNumber>0)
                manager.wheelNumber -= 0.003f;
        }
        // oldDir is not reset on finger-down, so the first drag of a new touch is compared with
        // the last direction from the previous touch.
        oldDir = dir;
    }
}
