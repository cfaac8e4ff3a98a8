/*
 * Shows a rate prompt once it has been opened often enough, counting opens in PlayerPrefs. Past
 * the threshold, Start shows the language-matched Spine character and an OK button. OK passes a
 * callback to App.MgrPrefab.CreateNumLockView that opens the store page, resets the counter and
 * closes the prompt. PlayAni plays an entry animation, a looping idle and random one-shot
 * variations.
 */
using System;
using Spine.Unity;
using UnityEngine;

public class Rate : MonoBehaviour
{
    public GameObject OK;          //OK
    public GameObject _Chinese;
    public GameObject _English;
    public int _RateInterval
    {
        // Every get and set goes to PlayerPrefs under "RateInterval", so += reads it once and
        // writes it once.
        get { return PlayerPrefs.GetInt("RateInterval", 0); }
        set { PlayerPrefs.SetInt("RateInterval", value); }
    }

    private SkeletonAnimation m_SkeletonAni;     //主循环动画

    private void Start()
    {
        Detection.DetectionDeviceModel(OK, Detection.DeviceType.Rate);

        // Every Start is counted, whether or not the prompt shows. Starting from 0, opens 1 and 2
        // show nothing and open 3 shows the prompt, and it keeps showing until OK's callback
        // resets the counter.
        _RateInterval += 1;
        _Chinese.SetActive(false);
        _English.SetActive(false);

        // Below the threshold, OK keeps its existing state, both language objects stay hidden, and
        // no click handler is attached.
        if (_RateInterval > 2)
        {
            OK.SetActive(true);
            if (Application.systemLanguage == SystemLanguage.Chinese ||
                Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                _Chinese.SetActive(true);
                _English.SetActive(false);
                m_SkeletonAni = _Chinese.GetComponent<SkeletonAnimation>();
                PlayAni();
            }
            else
            {
                _Chinese.SetActive(false);
                _English.SetActive(true);
                m_SkeletonAni = _English.GetComponent<SkeletonAnimation>();
                PlayAni();
            }
            UIEventListener.Get(OK).onClick += (go) =>
            {
                App.MgrAudio.MultPlay("button_press");
                App.MgrTool.TweenShake(OK);
                // Each channel uses its own rate URL from App.MgrConfig; ApkApi and export types
                // without a case get only the sound and shake.
                switch (App.MgrConfig._ExportType)
                {
                    case ExportType.ApplePay:
                        App.MgrPrefab.CreateNumLockView(delegate ()
                        {
                            Application.OpenURL(App.MgrConfig._RateUrlApplePay);
                            // After rating, the counter restarts at -3, so the next five opens (-2
                            // to 2) stay silent and the sixth shows the prompt again.
                            _RateInterval = -3;
                            Destroy(this.gameObject);
                        });
                        break;
                    case ExportType.GoogleFree:
                        App.MgrPrefab.CreateNumLockView(delegate ()
                        {
                            Application.OpenURL(App.MgrConfig._RateUrlGoogleFree);
                            _RateInterval = -3;
                            Destroy(this.gameObject);
                        });
                        break;
                    case ExportType.GooglePaid:
                        App.MgrPrefab.CreateNumLockView(delegate ()
                        {
                            Application.OpenURL(App.MgrConfig._RateUrlGooglePaid);
                            _RateInterval = -3;
                            Destroy(gameObject);
                        });
                        break;
                    case ExportType.AmazonFree:
                        App.MgrPrefab.CreateNumLockView(delegate ()
                        {
                            Application.OpenURL(App.MgrConfig._RateUrlAmazonFree);
                            _RateInterval = -3;
                            Destroy(gameObject);
                        });
                        break;
                    case ExportType.AmazonPaid:
                        App.MgrPrefab.CreateNumLockView(delegate ()
                        {
                            Application.OpenURL(App.MgrConfig._RateUrlAmazonPaid);
                            _RateInterval = -3;
                            Destroy(gameObject);
                        });
                        break;
                    case ExportType.HuaWeiFree:
                        App.MgrPrefab.CreateNumLockView(delegate ()
                        {
                            Application.OpenURL(App.MgrConfig._RateUrlHuaWeiFree);
                            _RateInterval = -3;
                            Destroy(gameObject);
                        });
                        break;
                    case ExportType.HuaWeiPaid:
                        App.MgrPrefab.CreateNumLockView(delegate ()
                        {
                            Application.OpenURL(App.MgrConfig._RateUrlHuaWeiPaid);
                            _RateInterval = -3;
                            Destroy(gameObject);
                        });
                        break;
                    case ExportType.ApkApi:
                        break;
                }
            };
        }
    }

    private void PlayAni()
    {
        // Plays "chuxian" once, with the looping "xipaizi" queued after it with no delay.
        m_SkeletonAni.state.SetAnimation(0, "chuxian", false);
        m_SkeletonAni.state.AddAnimation(0, "xipaizi", true, 0);
        // RandomMethod receives this object, the callback and the numbers 2 and 5. Each time the
        // callback runs, it replaces the idle with one of three one-shot animations.
        App.MgrTool.RandomMethod(gameObject, delegate ()
                {
                    // Range with int arguments excludes the upper bound, so _num is 0, 1 or 2 and
                    // one branch always runs.
                    int _num = UnityEngine.Random.Range(0, 3);
                    if (_num == 0)
                    {
                        m_SkeletonAni.state.SetAnimation(0, "xipaizizayan", false);
                    }
                    else if (_num == 1)
                    {
                        m_SkeletonAni.state.SetAnimation(0, "yaotouhuangnao", false);
                    }
                    else if (_num == 2)
                    {
                        m_SkeletonAni.state.SetAnimation(0, "yaotouhuangnaozayan", false);
                    }
                    // Queues the idle loop after the one-shot so the character returns to it.
                    m_SkeletonAni.state.AddAnimation(0, "xipaizi", true, 0);
                }, 2, 5);
    }
}
