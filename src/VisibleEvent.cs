/*
 * Passes Unity's visibility callbacks on to two assignable delegates. Get returns the component
 * already on a GameObject or adds one, so all listeners on that object share one instance.
 */
using UnityEngine;

/// <summary>
/// 监听对象是否可见
/// </summary>
[AddComponentMenu("Norvalia/VisibleEvent")]
public class VisibleEvent : MonoBehaviour
{
	/// <summary>
	/// These are plain public fields, so assigning with = replaces earlier listeners, while += adds
	/// to them.
	/// </summary>
	public System.Action Event_BecameVisible;
	public System.Action Event_BecameInvisible;
	public static VisibleEvent Get( GameObject go )
	{
		VisibleEvent component = go.GetComponent<VisibleEvent>();
		if( component == null )
		{
			component = go.AddComponent<VisibleEvent>();
		}
		return component;
	}

	void OnBecameVisible()
	{
		if( Event_BecameVisible != null )
		{
			Event_BecameVisible();
		}
	}

	void OnBecameInvisible()
	{
		if( Event_BecameInvisible != null )
		{
			Event_BecameInvisible();
		}
	}

	void OnApplicationQuit(){
		enabled = false;
	}
}
