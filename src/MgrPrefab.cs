using System;
using UnityEngine;

public class MgrPrefab : MonoBehaviour
{
    //家长锁：按对数字后执行 onPass
    public NumLockView CreateNumLockView(Action onPass)
    {
        NumLockView view = new GameObject("NumLockView").AddComponent<NumLockView>();
        view.Init(onPass);
        return view;
    }
}
