/*
 * Keeps one persistent MyTools object. The MgrConfig getter returns the stored instance, or
 * creates a GameObject with a new one, and Awake registers the first instance and keeps it across
 * scene loads. The class also adds up elapsed time each frame and holds delayed-callback
 * coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MyTools : MonoBehaviour {

	private static MyTools m_Tools;
    private float time = 0;
    private float waitTime;
    private float waitTime2;
    private bool guideTouched = false;
    private bool guideTouched2 = false;

    public static MyTools Tools
    {
		get
		{
			CheckPreExist();
			return m_Tools;
		}
	}

	public static bool CheckPreExist()
	{
		if (MgrConfig)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

    public static MyTools MgrConfig
	{
		get
		{
			if (m_Tools)
			{
				return m_Tools;
			}
			else
			{
				GameObject myConfigGo = new GameObject("MyTools");
				m_Tools = myConfigGo.AddComponent<MyTools>();
				return m_Tools;
			}
		}
	}


	void Awake()
	{
		// A later instance does not replace the stored one, but it is still kept across scene
		// loads.
		if (!m_Tools)
		{
			m_Tools = this;
		}

        DontDestroyOnLoad(gameObject);
	}

    void Update()
    {
        time += Time.deltaTime;
    }

    //引導新手的方法
    public void ShowGuide( GameObject target, float waitTime , System.Action hideAction  ) {//新手引導，傳入顯示時間
        
    }

    public void ShowGuide(GameObject target, float waitTime, float waitTime2, System.Action hideAction, System.Action hideAction2)
    {//新手引導，傳入兩個時間，使得可以區分顯示時間

    }

    IEnumerator IE_ShowGuide(GameObject target, float waitTime, System.Action hideAction )
    {
        yield return new WaitForSeconds(waitTime);
        // The target is shown only if the guide-touched flag is still false when the wait ends.
        if (!guideTouched)
        {
            target.SetActive(true);
        }
    }

    IEnumerator IE_YieldMethod(float yieldTime , System.Action method)
    {
        yield return new WaitForSeconds(yieldTime);
        if (method != null)
            method();
    }

    IEnumerator IE_YieldMethod(System.Action method)
    {
        yield return new WaitForEndOfFrame();
        if (method != null)
            method();
    }
}
