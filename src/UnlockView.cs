/*
 * Buy view. The Buy button rechecks the purchase through MgrUnlock, and the Close button returns
 * to the title scene. Both play the button sound first.
 */
using System;
using UnityEngine;

//购买界面
public class UnlockView : MonoBehaviour
{
    //关闭模式  ReturnTitle返回首页  CancelHandle返回到指定界面
    public enum CloseMode
    {
        ReturnTitle,
        CancelHandle,
    }

    public GameObject _Buy;
    public GameObject _Close;

    private Action m_OnUnlock;

    public void Init(Action onUnlock)
    {
        m_OnUnlock = onUnlock;
    }

    private void Start()
    {
        //购买：向商店重新查询，已购买则解锁并执行 onUnlock，否则重新打开购买界面
        UIEventListener.Get(_Buy).onClick += delegate (GameObject go)
        {
            App.MgrAudio.MultPlay("button_press");
            // The view closes before the check, because CheckUnlock opens a new buy view if the
            // purchase is still missing.
            Destroy(gameObject);
            App.MgrUnlock.CheckUnlock(m_OnUnlock);
        };
        UIEventListener.Get(_Close).onClick += delegate (GameObject go)
        {
            App.MgrAudio.MultPlay("button_press");
            App.MgrLevel.Load("title", 0f, LoadType.LoadingCacheStreamFadeAsync);
            Destroy(gameObject);
        };
    }
}
