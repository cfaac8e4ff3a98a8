/*
 * Builds the game's pop-up views in code. Each view gets a root object on the UI layer with its
 * own orthographic camera and a click-blocking collider, child objects placed in front of that
 * collider, and a view component. The component's button fields are filled before its Init is
 * called. Button children get colliders so clicks can reach them.
 */
using System;
using UnityEngine;

public class MgrPrefab : MonoBehaviour
{
    //家长锁：按对数字后执行 onPass
    public NumLockView CreateNumLockView(Action onPass)
    {
        GameObject go = CreateView("NumLockView");
        NumLockView view = go.AddComponent<NumLockView>();
        view._Digits = new GameObject[10];
        for (int n = 0; n < 10; n++)
        {
            // Index equals digit, and buttons run along a row from x = (0 − 4.5) × 0.3 = −1.35 to
            // 1.35.
            view._Digits[n] = AddChild(go, n.ToString(), new Vector3((n - 4.5f) * 0.3f, -0.3f, 0f), true);
            view._Digits[n].AddComponent<UISprite>().spriteName = n.ToString();
        }
        view._Close = AddChild(go, "Close", new Vector3(1.4f, 0.7f, 0f), true);
        // Init must come before the loop below, because Init is what picks view.digits.
        view.Init(onPass);
        //显示要按的数字，一个数字一张图
        for (int i = 0; i < view.digits.Length; i++)
        {
            // The display digits are not buttons; with three digits they sit at x = −0.3, 0 and
            // 0.3.
            AddChild(go, "Shown" + i, new Vector3((i - 1) * 0.3f, 0.3f, 0f), false).AddComponent<UISprite>().spriteName = view.digits[i].ToString();
        }
        return view;
    }

    //购买界面：购买成功后执行 onUnlock
    public UnlockView CreateUnlockView(Action onUnlock)
    {
        GameObject go = CreateView("UnlockView");
        UnlockView view = go.AddComponent<UnlockView>();
        view._Buy = AddChild(go, "Buy", new Vector3(0f, -0.3f, 0f), true);
        view._Close = AddChild(go, "Close", new Vector3(1.4f, 0.7f, 0f), true);
        view.Init(onUnlock);
        return view;
    }

    //无网络提示
    public NoNetwork CreateNoNetwork()
    {
        GameObject go = CreateView("NoNetwork");
        NoNetwork view = go.AddComponent<NoNetwork>();
        view._Close = AddChild(go, "Close", new Vector3(1.4f, 0.7f, 0f), true);
        view._Chinese = AddChild(go, "Chinese", Vector3.zero, false);
        view._English = AddChild(go, "English", Vector3.zero, false);
        view.Init();
        return view;
    }

    //界面根物体：自带只看 UI 层的正交 UI 相机，放在场景之外；按钮后面铺满界面的碰撞体接住所有点击，下面的东西点不到
    GameObject CreateView(string name)
    {
        GameObject go = new GameObject(name);
        go.layer = LayerMask.NameToLayer("UI");
        // Places the view far along z, away from the scene's own objects.
        go.transform.position = new Vector3(0f, 0f, -1000f);
        Camera cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 1f;
        cam.depth = 10f;
        // The camera draws only the UI layer, and depth 10 draws it after cameras with a lower
        // depth.
        cam.cullingMask = 1 << go.layer;
        go.AddComponent<UICamera>();
        BoxCollider block = go.AddComponent<BoxCollider>();
        block.center = new Vector3(0f, 0f, 2f);
        // An orthographic size of 1 shows 2 units of height, so this covers the whole view; for
        // example, an aspect of 16/9 gives a width of about 3.56. The collider sits at z + 2,
        // behind the children at z + 1.
        block.size = new Vector3(2f * cam.aspect, 2f, 0f);
        return go;
    }

    //界面子物体，按钮带碰撞体以接收点击
    GameObject AddChild(GameObject view, string name, Vector3 pos, bool button)
    {
        GameObject go = new GameObject(name);
        go.layer = view.layer;
        go.transform.SetParent(view.transform, false);
        // Vector3.forward puts each child one unit nearer the camera than the blocking collider,
        // so rays hit buttons first.
        go.transform.localPosition = pos + Vector3.forward;
        go.transform.localScale = Vector3.one * 0.4f;
        if (button)
        {
            // A new BoxCollider has size 1, so at scale 0.4 each button responds to a 0.4 × 0.4
            // area.
            go.AddComponent<BoxCollider>();
        }
        return go;
    }
}
