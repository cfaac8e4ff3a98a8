using System;
using UnityEngine;

//家长锁：按顺序按下显示的几个随机数字才放行，按错或关闭都直接关掉
public class NumLockView : MonoBehaviour
{
    public int[] digits;
    private int m_Index;
    private Action m_OnPass;

    public void Init(Action onPass)
    {
        m_OnPass = onPass;
        digits = new int[3];
        for (int i = 0; i < digits.Length; i++)
        {
            digits[i] = UnityEngine.Random.Range(0, 10);
        }
        if (Camera.main != null)
        {
            transform.position = Camera.main.transform.position + Camera.main.transform.forward * 5f;
            transform.rotation = Camera.main.transform.rotation;
        }
        for (int n = 0; n < 10; n++)
        {
            int digit = n;
            AddButton(n.ToString(), new Vector3((n - 4.5f) * 0.8f, 0, 0)).onClick = go => Press(digit);
        }
        AddButton("Close", new Vector3(4f, 2f, 0)).onClick = go => Close();
    }

    UIEventListener AddButton(string name, Vector3 localPosition)
    {
        GameObject button = new GameObject(name);
        button.transform.SetParent(transform, false);
        button.transform.localPosition = localPosition;
        button.transform.localScale = Vector3.one * 0.6f;
        button.AddComponent<BoxCollider>();
        return UIEventListener.Get(button);
    }

    //按对一个数字前进一位，全部按对后关闭并放行
    public void Press(int digit)
    {
        if (digit != digits[m_Index])
        {
            Close();
            return;
        }
        m_Index++;
        if (m_Index == digits.Length)
        {
            Close();
            if (m_OnPass != null)
            {
                m_OnPass();
            }
        }
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}
