/*
 * Drives a two-step home button. The first tap swaps the lock sprite for the unlock sprite and
 * relocks after 2 s, and a tap while unlocked loads _NextLevel. The _Lock setter runs the swap
 * tweens, OnPress scales the visible sprite while it is held, and m_PressLock ignores taps for 0.5
 * s after each tap.
 */
using System.Collections;
using UnityEngine;

public class Home : MonoBehaviour
{
    public GameObject _LockSprite;
    public GameObject _UnlockSprite;
    public string _NextLevel;

    private bool m_PressLock;
    private bool m_Lock = true;
    public bool _Lock
    {
        get { return m_Lock; }
        set
        {
            m_Lock = value;
            if (m_Lock)
            {
                TweenScale.Begin(_LockSprite, 0.3f, new Vector3(1, 1, 1));
                TweenAlpha.Begin(_LockSprite, 0.3f, 1);
                TweenScale.Begin(_UnlockSprite, 0.3f, Vector3.zero);
                TweenAlpha.Begin(_UnlockSprite, 0.3f, 0);
                App.MgrTool.TweenShake(_LockSprite,0.3f);
            }
            else
            {
                // The unlock sprite is activated before its tweens start. The lock branch only
                // shrinks and fades it and never deactivates it.
                _UnlockSprite.SetActive(true);
                TweenScale.Begin(_UnlockSprite, 0.3f, new Vector3(1, 1, 1));
                TweenAlpha.Begin(_UnlockSprite, 0.3f, 1);
                TweenScale.Begin(_LockSprite, 0.3f, Vector3.zero);
                TweenAlpha.Begin(_LockSprite, 0.3f, 0);
                App.MgrTool.TweenShake(_UnlockSprite, 0.3f);
            }
        }
    }

    void Start()
    {
        // The unlock sprite starts at zero scale so that only the lock sprite shows, matching
        // m_Lock starting as true.
        _UnlockSprite.transform.localScale = Vector3.zero;
        Detection.DetectionDeviceModel(gameObject, Detection.DeviceType.Home);
    }

    void OnPress(bool isDown)
    {
        // Presses are also ignored during the 0.5 s lock, so the sprite is not rescaled while a
        // tap is being handled.
        if (m_PressLock)
        {
            return;
        }
        if (isDown)
        {
            if (_Lock)
            {
                TweenScale.Begin(_LockSprite, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
            }
            else
            {
                TweenScale.Begin(_UnlockSprite, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
            }
        }
        else
        {
            if (_Lock)
            {
                TweenScale.Begin(_LockSprite, 0.2f, new Vector3(1f, 1f, 1f));
            }
            else
            {
                TweenScale.Begin(_UnlockSprite, 0.2f, new Vector3(1f, 1f, 1f));
            }
        }
    }

    void OnClick()
    {
        if (m_PressLock)
        {
            return;
        }
        m_PressLock = true;
        // Together with the 2 s relock, a second tap loads the level only between 0.5 s and 2 s
        // after the unlocking tap.
        App.MgrTool.YieldMethod(0.5f, delegate()
        {
            m_PressLock = false;
        });
        if (_Lock)
        {

            _Lock = false;
            App.MgrAudio.Play("button_press");
            StartCoroutine(IE_ReLock());
        }
        else
        {
            App.MgrAudio.Play("button_confirm");
            App.MgrLevel.Load(_NextLevel, 0.3f, LoadType.LoadingCacheStreamFadeAsync);
            TweenScale.Begin(_UnlockSprite, 0.2f, new Vector3(1f, 1f, 1f));
        }
    }


    IEnumerator IE_ReLock()
    {
        yield return new WaitForSeconds(2);
        _Lock = true;
    }
}
