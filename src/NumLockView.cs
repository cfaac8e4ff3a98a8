/*
 * Parent gate. Init picks three random digits, Start wires each digit button and the close button,
 * and Press steps through the digits in order. A wrong press closes the gate; a correct last press
 * calls onPass. Init must run before Start, as MgrPrefab ensures.
 */
using System;
using UnityEngine;

//家长锁：按顺序按下显示的几个随机数字才放行，按错或关闭都直接关掉
public class NumLockView : MonoBehaviour
{
    public GameObject[] _Digits;
    public GameObject _Close;
    public int[] digits;

    private int m_Index;
    private Action m_OnPass;

    public void Init(Action onPass)
    {
        m_OnPass = onPass;
        digits = new int[3];
        for (int i = 0; i < digits.Length; i++)
        {
            // The integer Range excludes its maximum, so each digit is 0–9, and repeats are
            // possible.
            digits[i] = UnityEngine.Random.Range(0, 10);
        }
    }

    private void Start()
    {
        for (int n = 0; n < _Digits.Length; n++)
        {
            // Copying the loop variable gives each handler its own digit instead of the final
            // value of n.
            int digit = n;
            UIEventListener.Get(_Digits[n]).onClick += delegate (GameObject go)
            {
                Press(digit);
            };
        }
        UIEventListener.Get(_Close).onClick += delegate (GameObject go)
        {
            Destroy(gameObject);
        };
    }

    //按对一个数字前进一位，全部按对后关闭并放行；按错关闭
    void Press(int digit)
    {
        if (digit != digits[m_Index])
        {
            Destroy(gameObject);
            return;
        }
        m_Index++;
        if (m_Index == digits.Length)
        {
            // Destroy takes effect at the end of the frame, so onPass still runs with this object
            // present.
            Destroy(gameObject);
            if (m_OnPass != null)
            {
                m_OnPass();
            }
        }
    }
}
