/*
 * If Store.paid is set, unlocks App.MgrScene and runs the callback. Otherwise it locks the scene
 * and opens the buy view, or the no-network view when the device is offline.
 */
using System;
using UnityEngine;

public class MgrUnlock : MonoBehaviour
{
    public string _CountryCode = "US";

    //向商店查询是否已购买：已购买则解锁当前场景并执行 onUnlock，返回 true；
    //否则锁定场景，打开购买界面（无网络时打开无网络提示），返回 false
    public bool CheckUnlock(Action onUnlock)
    {
        if (!Store.paid)
        {
            App.MgrScene.Lock();
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                App.MgrPrefab.CreateNoNetwork();
            }
            else
            {
                App.MgrPrefab.CreateUnlockView(onUnlock);
            }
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
