/*
 * Enables or disables a target object depending on whether this object's renderer is seen by any
 * camera. Each instance moves itself under one shared root so it stays active while its target is
 * off. It also prefixes its own name with the current state.
 */
using UnityEngine;

/// <summary>
/// 	Vi sual object optimize for Real-Time Strategy (RTS) or First person shooter (FPS)
/// </summary>
public class VisibleRange : MonoBehaviour {

	/// <summary>
	///给一个空的GameObject即可，保存所有根节点unity3d下的RTS用途物体
	/// </summary>
	public GameObject _Target;
	/// <summary>
	/// Shared by all instances and created by whichever one runs Start first.
	/// </summary>
	public static Transform VisibleRoot;
	/// <summary>
	/// The original name, kept so that each state prefix replaces the old one instead of stacking.
	/// </summary>
	string m_StartName;

	void Start()
	{
		m_StartName = name;
		//找到所有物体根节点
		if (VisibleRoot == null)
			VisibleRoot = new GameObject("Visible Root").transform;
		//如果没有设置目标物体，优先获取自己的父节点
		if (_Target == null)
			_Target = transform.parent.gameObject;
		// Without this detach, disabling the parent target would also disable this object and stop
		// its visibility callbacks.
		transform.parent = VisibleRoot;
		//一开始进入触发物体禁用触发本身,比直接禁用要省资源
		if (!GetComponent<Renderer>().isVisible)
			_Target.SetActive(false);
		if (GetComponent<Renderer>().isVisible)
			name = "( 0 0 )   " + m_StartName;
		else
			name = "( -  - )   " + m_StartName;
		
	}
	
	void OnBecameVisible()
	{
		if (_Target != null)
			_Target.SetActive(true);
		if (GetComponent<Renderer>().isVisible)
			name = "( 0 0 )   " + m_StartName;
		else
			name = "( -  - )   " + m_StartName;
	}
	void OnBecameInvisible()
	{
		if (_Target != null)
			_Target.SetActive(false);
		if (GetComponent<Renderer>().isVisible)
			name = "( 0 0 )   " + m_StartName;
		else
			name = "( -  - )   " + m_StartName;
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Bounds bounds = GetComponent<Renderer>().bounds;
		Gizmos.DrawWireCube(bounds.center, GetComponent<Renderer>().bounds.size);
	}

}
