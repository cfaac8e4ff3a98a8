/*
 * Switches the Animator off in Start and keeps it on only while the renderer is visible to some
 * camera, turning it off again when it leaves view.
 */
using UnityEngine;

/// <summary>
/// 这个脚本主用于游戏对象到屏幕中才激活开始播放动画，使用情况极少
/// </summary>
[AddComponentMenu("Norvalia/AutoAnimatorEnable")]
[RequireComponent(typeof(SpriteRenderer),typeof(Animator))]
public class AutoAnimatorEnable : MonoBehaviour
{
	Animator m_Animator;

	// Use this for initialization
	void Start()
	{
		m_Animator = GetComponent<Animator>();
		m_Animator.enabled = false;
	}

	void OnBecameVisible()
	{
		m_Animator.enabled = true;
	}
	void OnBecameInvisible()
	{
		m_Animator.enabled = false;
	}
}
