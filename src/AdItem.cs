/*
 * Shows one ad entry inside the ad view. Init downloads the entry's large image, chosen by system
 * language; once it arrives, the entry sets its texture and height and becomes clickable. A click
 * passes a callback to App.MgrPrefab.CreateNumLockView, and that callback logs the click and opens
 * the store link for the export type.
 */
using System.Collections;
using UnityEngine;

public class AdItem : MonoBehaviour
{
    public UISprite _Empty;
    public GameObject _Loading;

    private UITexture m_Tex;
    private AdItemMessage m_Message;

    private void Start()
    {
        // AdView calls Init right after instantiation, before Start, but m_Tex is only used after
        // the download yields, by which time this has run.
        m_Tex = GetComponent<UITexture>();
    }

    public void Init(AdItemMessage message)
    {
        StartCoroutine(IE_Init(message));
    }

    private IEnumerator IE_Init(AdItemMessage message)
    {
        gameObject.name = message.Name;
        string _url = AdView.AdUrlRoot;

        // Only Chinese and ChineseSimplified pick the Cn image; ChineseTraditional and all other
        // languages get the En image.
        if (Application.systemLanguage == SystemLanguage.Chinese ||
            Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            _url += "img/" + message.BigAdTexNameCn + ".jpg";
        }
        else
        {
            _url += "img/" + message.BigAdTexNameEn + ".jpg";
        }
        WWW _www = new WWW(_url);          //获取广告Icon
        using (_www)
        {
            yield return _www;
            // When a download fails, the entry gets no texture and no click handler.
            if (_www.error == null)
            {
                m_Tex.mainTexture = _www.texture;
                if (Application.systemLanguage == SystemLanguage.Chinese ||
            Application.systemLanguage == SystemLanguage.ChineseSimplified)
                {
                    // Only the height comes from the message; the width is left unchanged.
                    m_Tex.height = message.BigAdTexHeightCn;
                }
                else
                {
                    m_Tex.height = message.BigAdTexHeightEn;
                }
                m_Message = message;
                // The click cases differ only in which link they open. ApkApi and export types
                // without a case do nothing beyond the sound.
                UIEventListener.Get(gameObject).onClick += (GameObject go) =>
                {
                    if (m_Message == null)
                    {
                        return;
                    }
                    App.MgrAudio.MultPlay("button_press");
                    switch (App.MgrConfig._ExportType)
                    {
                        case ExportType.GoogleFree:
                        case ExportType.GooglePaid:
                            // The link opens only inside the callback, so it runs only if
                            // CreateNumLockView invokes it.
                            App.MgrPrefab.CreateNumLockView(delegate()
                            {
                                FireBaseAnalytic.LogEvent("Click_" + m_Message.Name);
                                Application.OpenURL(m_Message.GoogleAdd);
                            });
                            break;
                        case ExportType.AmazonFree:
                        case ExportType.AmazonPaid:
                            App.MgrPrefab.CreateNumLockView(delegate()
                            {
                                FireBaseAnalytic.LogEvent("Click_" + m_Message.Name);
                                Application.OpenURL(m_Message.AmazonAdd);
                            });
                            break;
                        case ExportType.ApkApi:
                            break;
                        case ExportType.ApplePay:
                            App.MgrPrefab.CreateNumLockView(delegate()
                            {
                                FireBaseAnalytic.LogEvent("Click_" + m_Message.Name);
                                Application.OpenURL(m_Message.AppleAdd);
                            });
                            break;
                        case ExportType.HuaWeiFree:
                        case ExportType.HuaWeiPaid:
                            App.MgrPrefab.CreateNumLockView(delegate()
                            {
                                FireBaseAnalytic.LogEvent("Click_" + m_Message.Name);
                                Application.OpenURL(m_Message.HuaWeiAdd);
                            });
                            break;
                    }
                };
            }
        }
    }
}
