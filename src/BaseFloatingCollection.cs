/*
 * Makes a floating item collectable by a tap or by a subclass call, flying it in an arc onto
 * collectionTarget and then reporting when the boat's trigger reaches it. A matching tap or
 * DoCollectAnimation sets isCollected and starts CollectAnimation, which reparents the item and
 * sets collectFlag halfway through. OnTriggerEnter from an object named Boat calls OnTargetArrived
 * before that flag is set, and OnItemArrived(other) once after it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;


[RequireComponent(typeof(ScreenRaycaster))]
[RequireComponent(typeof(TapRecognizer))]
public abstract class BaseFloatingCollection : MonoBehaviour
{
    [Tooltip("目标对象到达该物体位置时 自动收集")]
    private Transform target;
    [Tooltip("漂浮物收集到该位置")]
    public Transform collectionTarget;
    [Tooltip("是否自动收集")]
    public bool isAutoCollect;
    [Tooltip("是否需要点击收集")]
    public bool touchToCollect;

    private bool itemArrived = false;
    protected bool isCollected = false;
    private bool collectFlag = false;

    protected TapRecognizer tapRecognizer;

    public abstract void OnTargetArrived();
    public abstract void OnHandTouch();
    public abstract void OnItemArrived();
    public abstract void OnItemArrived(Collider coll);

    protected void Start()
    {
        tapRecognizer = GetComponent<TapRecognizer>();

        if (touchToCollect)
        {
            tapRecognizer.OnGesture += OnHandTap;
        }
    }

    protected void OnHandTap(TapGesture e)
    {
        GameObject select = e.Selection;
        if (null != select)
        {
            // The match is by object name, not by reference.
            if (e.Selection.gameObject.name == gameObject.name)
            {
                if (!isCollected)
                {
                    OnHandTouch();

                    App.MgrTool.YieldMethod(0.5f, () =>
                    {
                        StartCollectAnimation();
                    });

                    // Setting isCollected makes every later tap fall through the check above.
                    isCollected = true;

                    if (gameObject.name == "Duck")
                    {
                        App.MgrAudio.MultPlay("select_duck");
                    }
                    else
                    {
                        App.MgrAudio.MultPlay("press_sth");
                    }
                }
            }
        }
    }

    private void StartCollectAnimation()
    {
        // Collection takes 0.8 seconds when collectionTarget has no BaseBoatController above it or
        // that boat moves faster than 4 in either direction; otherwise it takes 1 second.
        if (collectionTarget.GetComponentInParent<BaseBoatController>() == null )
        {
            StartCoroutine(CollectAnimation(0.8f));
            return;
        }

        if (Mathf.Abs(collectionTarget.GetComponentInParent<BaseBoatController>().Speed) > 4)
        {
            StartCoroutine(CollectAnimation(0.8f));
        }
        else
        {
            StartCoroutine(CollectAnimation(1f));
        }
    }

    protected void DoCollectAnimation()
    {
        StartCollectAnimation();
        isCollected = true;
    }

    IEnumerator CollectAnimation(float collectTime)
    {
        if (transform.GetComponent<Floating>())
        {
            transform.GetComponent<Floating>().enabled = false;
        }

        transform.SetParent(collectionTarget);

        // X slides linearly to the target while Y rises to 6 in the first half and falls back to 0
        // in the second, so the item hops, and it shrinks to 0.4 scale over the whole time. With
        // collectTime 1, the peak comes at 0.5 seconds.
        transform.DOScale(Vector3.one * 0.4f, collectTime).SetEase(Ease.InQuint);
        transform.DOLocalMoveY(6, collectTime/2).SetEase(Ease.OutQuad);
        transform.DOLocalMoveX(0, collectTime).SetEase(Ease.Linear);

        yield return new WaitForSeconds(collectTime / 2);

        transform.DOLocalMoveY(0, collectTime / 2).SetEase(Ease.InQuad);
        transform.GetComponent<SpriteRenderer>().sortingOrder = 60;
        // From here on, a Boat trigger counts as the item landing rather than the boat reaching
        // the item.
        collectFlag = true;
    }

    protected void OnDestroy()
    {
        // Removing the handler has no effect when touchToCollect never added it.
        tapRecognizer.OnGesture -= OnHandTap;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Boat")
        {
            // OnTargetArrived can fire on every entry before collection, while itemArrived limits
            // OnItemArrived to the first entry after it.
            if (!collectFlag)
            {
                OnTargetArrived();
            }
            else
            {
                if (itemArrived) return;

                itemArrived = true;

                OnItemArrived(other);
            }
        }
    }
}
