using UnityEngine;

[AddComponentMenu("Norvalia/AE_Audio")]
[RequireComponent(typeof(Animator))]
public class AE_Audio : MonoBehaviour {
	
	/// <summary>
	/// Looked up in Start. The visibility-gated methods below read it, so this object needs a
	/// SpriteRenderer.
	/// </summary>
	private SpriteRenderer m_Sprite;
	// Use this for initialization
	void Start () {
		m_Sprite = GetComponent<SpriteRenderer>();
	}
	

    /// <summary>
    /// 动画播放音效
    /// </summary>
    /// <param name="audioName">音效名字</param>
	public void AE_DefaultPlayAudio(string audioName)
	{
		App.MgrAudio.Play(audioName);
	}

	/// <summary>
    /// 动画多重播放音效
    /// </summary>
    /// <param name="audioName">音效名字</param>
	public void AE_DefaultMultPlayAudio(string audioName)
	{
		App.MgrAudio.MultPlay(audioName);
	}

    /// <summary>
    /// 动画播放音效
    /// </summary>
    /// <param name="audioName">音效名字</param>
	public void AE_PlayAudio(string audioName)
	{
		// Plays only while the sprite is visible to some camera, so off-screen animations stay
		// silent.
		if( m_Sprite.isVisible )
		{
			App.MgrAudio.Play(audioName);
		}
	}
	/// <summary>
    /// 动画多重倍播放音效
    /// </summary>
    /// <param name="audioName">音效名字</param>
	public void AE_MultPlayAudio(string audioName)
	{
		if( m_Sprite.isVisible )
		{
			App.MgrAudio.MultPlay(audioName);
		}
	}
	
    /// <summary>
    /// 动画关闭音效
    /// </summary>
    /// <param name="audioName">音效名字</param>
	public void AE_StopAudio(string audioName)
	{
		App.MgrAudio.Stop(audioName);
	}
	
    /// <summary>
    /// 动画播放循环音效
    /// </summary>
    /// <param name="audioName">音效名字</param>
	public void AE_PlayLoopAudio(string audioName)
	{
		App.MgrAudio.Play(audioName, true );
	}
	
    /// <summary>
    /// 动画随机播放一种音效
    /// </summary>
    /// <param name="audioNames">音效组</param>
	public void AE_PlayRandomAudio(string  audioNames)
	{
        if( m_Sprite.isVisible )
        {
    		// Names are separated by single spaces. The int overload of Random.Range excludes the
    		// upper bound, so any index from 0 to Length-1 can be picked.
    		string[] names = audioNames.Split(' ');
    		int index = Random.Range(0, names.Length);
    		
            App.MgrAudio.MultPlay(names[index], 1f, 1f);
		}
	}
}
