/*
 * Shows a no-network notice in the system language. Its close button either returns to the title
 * scene or runs a caller's handler, then removes the notice.
 */
using System;
using UnityEngine;

public class NoNetwork : MonoBehaviour
{
    public GameObject _Close;   //返回首页
    public GameObject _Chinese;
    public GameObject _English;

    //关闭按钮,Mode 关闭模式  ReturnTitle返回首页  CancelHandle返回到指定界面
    private UnlockView.CloseMode m_CloseMode;
    private Action m_CancelHandle;

    /// <summary>
    /// The close handler reads these fields only when clicked, so Init just needs to run before the
    /// first click.
    /// </summary>
    public void Init(UnlockView.CloseMode closeMode = UnlockView.CloseMode.ReturnTitle, Action cancelHandle = null)
    {
        m_CloseMode = closeMode;
        m_CancelHandle = cancelHandle;
    }

    private void Start()
    {
        App.MgrScene.Lock();
        if (Application.systemLanguage == SystemLanguage.Chinese ||
            Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            _Chinese.SetActive(true);
            _English.SetActive(false);
        }
        else
        {
            _Chinese.SetActive(false);
            _English.SetActive(true);
        }
        UIEventListener.Get(_Close).onClick += delegate (GameObject go)
        {
            App.MgrAudio.MultPlay("button_press");
            // In any mode other than ReturnTitle with no handler given, closing only destroys the
            // notice.
            if (m_CloseMode == UnlockView.CloseMode.ReturnTitle)
            {
                App.MgrLevel.Load("title", 0f, LoadType.LoadingCacheStreamFadeAsync);
            }
            else if (m_CancelHandle != null)
            {
                m_CancelHandle();
            }
            Destroy(gameObject);
        };
    }
}
