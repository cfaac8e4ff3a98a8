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

    //从 alpha 开始渐变：time > 0 时在 time 秒内变黑，time < 0 时在 -time 秒内变亮
    public void Init(float alpha, float time)
    {
        this.alpha = alpha;
        m_Speed = 1f / time;
    }

    void Update()
    {
        alpha = Mathf.Clamp01(alpha + m_Speed * Time.deltaTime);
    }
}
