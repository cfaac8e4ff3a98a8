/*
 * Plays an OnHit Animator trigger for each hit and lowers maxHitNum by one.
 */
using UnityEngine;

/// <summary>
/// 灭火动画
/// </summary>
public class MiehuoInstance : MonoBehaviour {
	public static MiehuoInstance _instance;

    [Tooltip("最大可被击中数")]
    public int maxHitNum;

    private Animator ani;
	// Use this for initialization
	public void Start () {
		_instance = this;
        ani = GetComponent<Animator>();
    }	

	public void OnHit()
    {
        ani.SetTrigger("OnHit");

        // Nothing here keeps the count from going below zero.
        maxHitNum--;
    }
}
