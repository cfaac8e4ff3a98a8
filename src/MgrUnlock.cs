using System;
using UnityEngine;

public class MgrUnlock : MonoBehaviour
{
    public string _CountryCode = "US";

    //向商店查询是否已购买：已购买则解锁当前场景并执行 onUnlock，返回 true；否则锁定场景，返回 false
    public bool CheckUnlock(Action onUnlock)
    {
        if (!Store.paid)
        {
            App.MgrScene.Lock();
            return false;
        }
        App.MgrScene.Unlock();
        if (onUnlock != null)
        {
            onUnlock();
        }
        return true;
    }
}
