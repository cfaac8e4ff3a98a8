/*
 * Runs timed helpers as coroutines on this component: a delayed call, a short decaying shake, and
 * a call that repeats at random intervals. Every scene load stops all of them, so none carry over
 * from the previous scene. The subscription is made in Awake and removed in OnDestroy.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MgrTool : MonoBehaviour
{
    void Awake()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    //换场景时取消上一场景未执行的延时方法
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        StopAllCoroutines();
    }

    //延时 time 秒执行
    public void YieldMethod(float time, Action method)
    {
        StartCoroutine(IE_Yield(time, method));
    }

    IEnumerator IE_Yield(float time, Action method)
    {
        yield return new WaitForSeconds(time);
        method();
    }

    //delay 秒后左右摇晃物体
    public void TweenShake(GameObject go, float delay = 0f)
    {
        StartCoroutine(IE_Shake(go.transform, delay));
    }

    IEnumerator IE_Shake(Transform target, float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        // The object may have been destroyed during the delay.
        if (target == null)
        {
            yield break;
        }
        Vector3 euler = target.localEulerAngles;
        const float duration = 0.4f;
        for (float t = 0f; t < duration && target != null; t += Time.deltaTime)
        {
            // Three full swings (6π over 0.4 s) of up to 10°, shrinking linearly to 0. For
            // example, at t = 0.1, sin(1.5π) = −1 and the factor is 0.75, which gives −7.5°.
            float angle = 10f * Mathf.Sin(t / duration * Mathf.PI * 6f) * (1f - t / duration);
            target.localEulerAngles = new Vector3(euler.x, euler.y, euler.z + angle);
            yield return null;
        }
        if (target != null)
        {
            // Restores the starting angles so no offset is left when the loop stops.
            target.localEulerAngles = euler;
        }
    }

    //go 存在期间，每隔 min~max 秒随机执行一次
    public void RandomMethod(GameObject go, Action method, float min, float max)
    {
        StartCoroutine(IE_Random(go, method, min, max));
    }

    IEnumerator IE_Random(GameObject go, Action method, float min, float max)
    {
        while (true)
        {
            // A new wait is drawn from min to max before every call.
            yield return new WaitForSeconds(UnityEngine.Random.Range(min, max));
            // Checked only after each wait, so the loop ends at the first wake after go is
            // destroyed.
            if (go == null)
            {
                yield break;
            }
            method();
        }
    }
}
