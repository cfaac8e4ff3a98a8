using System;
using UnityEngine;

//家长锁：问一道乘法题，答对才放行
public class NumLockView : MonoBehaviour
{
    public int first;
    public int second;
    private Action m_OnPass;

    public int answer
    {
        get { return first * second; }
    }

    public void Init(Action onPass)
    {
        m_OnPass = onPass;
        NewQuestion();
    }

    void NewQuestion()
    {
        first = UnityEngine.Random.Range(2, 10);
        second = UnityEngine.Random.Range(2, 10);
    }

    public void Submit(int number)
    {
        if (number != answer)
        {
            NewQuestion();
            return;
        }
        Close();
        if (m_OnPass != null)
        {
            m_OnPass();
        }
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}
