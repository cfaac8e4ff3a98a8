using UnityEngine;

public class FadeScene : MonoBehaviour
{
    //黑色遮罩的透明度 0 透明 1 全黑
    public float alpha;
    private float m_Speed;

    public static FadeScene Fade
    {
        get { return App.Get<FadeScene>(); }
    }

    //从 alpha 开始，每秒变化 speed
    public void Init(float alpha, float speed)
    {
        this.alpha = alpha;
        m_Speed = speed;
    }

    void Update()
    {
        alpha = Mathf.Clamp01(alpha + m_Speed * Time.deltaTime);
    }
}
