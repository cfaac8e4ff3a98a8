/*
 * Keeps every fengche transform spinning about Z forever in 90° steps of loopTime each;
 * fengche_fast, if assigned, spins twice as fast.
 */
using UnityEngine;
using DG.Tweening;

public class TowerController : MonoBehaviour
{
    public Transform[] fengche;
    public Transform fengche_fast;
    [Tooltip("旋转一圈的时间")]
    public float loopTime = 2;
    // Start is called before the first frame update
    void Start()
    {
        foreach(Transform child in fengche)
        {
            // Incremental loops add another 90° each loop, so a full turn takes four loops.
            child.DORotate(new Vector3(0, 0, 90), loopTime).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
        }
        if(fengche_fast != null)
        {
            fengche_fast.DORotate(new Vector3(0, 0, 90), loopTime / 2).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
        }
    }
}
