/*
 * Sets this panel's rect to the screen height scaled to a 1024-unit width, minus m_TitleHeight,
 * and places it below its origin.
 */
using UnityEngine;
                
public class FixAdView : MonoBehaviour
{
    public float m_TitleHeight = 60f;

    private void Start()
    {
        UIPanel _panel = GetComponent<UIPanel>();

        float _screenHeight = 1024f * Screen.height / Screen.width;

        _panel.SetRect(0, -0.5f * _screenHeight - 0.5f * m_TitleHeight, 2000, _screenHeight - m_TitleHeight);
    }
}
