/*
 * Plays a frame animation on a UISprite by stepping through the atlas sprites whose names start
 * with m_Prefix, sorted by name. Each frame stays for its m_FixedDeltas entry, and m_DefaultDelta
 * fills that array when it is empty. Play rebuilds the list, sets direction and start frame, and
 * delays the first frame by m_Delay. Update advances forward or backward and, at the end of the
 * sequence, loops, hides or stops according to m_LastFrameType. Hiding and showing set the
 * sprite's alpha.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Norvalia/SpriteAnimation")]
[RequireComponent(typeof(UISprite))]
public class SpriteAnimation : MonoBehaviour
{
	/// <summary>
	/// Null leaves m_Loop as configured. Empty hides the sprite at the end, and FirstFrame stops on
	/// frame 0. Start forces m_Loop off for the last two.
	/// </summary>
	public enum LastFrameType
	{
		Null ,
		Empty ,
		FirstFrame,
	}
	public float m_Delay = 0f;
	public bool m_StartHide =false;
	public bool m_PixelPerfect = false;
	public LastFrameType m_LastFrameType = LastFrameType.Null;
	public int m_StartFrame = 0;
	/// <summary>
	/// One duration per frame, matched by index to the sorted names; Update advances only when this
	/// has more than one entry.
	/// </summary>
	public float[] m_FixedDeltas;

	public string m_Prefix = string.Empty;
	
	public bool m_Loop = true;
	public bool m_AutoPlay = true;

	public float m_DefaultDelta = 0.1f;


	protected bool _Active;
    protected int _Index;
	protected UISprite _Sprite;
	/// <summary>
	/// Sorted by string comparison, so "walk_10" comes before "walk_2"; frame numbers need
	/// zero-padding to play in order.
	/// </summary>
	protected List<string> _SpriteNames = new List<string>();
    
	/// <summary>
	/// Time spent on the current frame; Play starts it at -m_Delay.
	/// </summary>
	float _TempDelta;

	bool _IsForward = true;
	public string m_NamePrefix
	{
		get{ return m_Prefix;}
		set
		{
			if( m_Prefix != value )
			{
				m_Prefix = value;
				RebuildSpriteList();
			}
		}
	}
	public bool m_IsPlaying
	{
		get{ return _Active;}
	}
	/// <summary>
	/// True only when alpha is exactly 0, which is what Disappear sets.
	/// </summary>
	public bool m_IsHide
	{
		get
		{
			if(_Sprite.alpha == 0)
			{
				return true;
			}
			return false;
		}
	}

	protected virtual void Start()
	{
		RebuildSpriteList();
		if( m_LastFrameType == LastFrameType.Empty || m_LastFrameType == LastFrameType.FirstFrame  )
		{
			m_Loop = false;
		}

		if(m_StartHide)
		{
			Disappear();
		}
		if (m_AutoPlay)
		{
			Play();
		}
		
	}

	protected virtual void Update()
	{
		// A list with one frame or none never advances.
		if( _Active && _SpriteNames.Count > 1 )
		{
			_TempDelta += Time.deltaTime;

			// Any time beyond the frame's duration is dropped when the counter resets to 0.
			if( m_FixedDeltas.Length > 1 && _TempDelta > m_FixedDeltas[_Index] )
            {
				_TempDelta = 0;               
				if(_IsForward)
				{
	                // With 4 frames, index 3 becomes 4, which is at least 4, so playback goes back
	                // to m_StartFrame and keeps running only if m_Loop is set.
	                if( (_Index = _Index+1) >= _SpriteNames.Count)
	                {
						//最后一帧 为空
						if(m_LastFrameType == LastFrameType.Empty)
						{
							Disappear();
						}else if(m_LastFrameType == LastFrameType.FirstFrame)
						{
							// Stop shows frame 0, but _Index is then set to m_StartFrame below,
							// and _Active follows m_Loop.
							Stop();
						}
						_Index = m_StartFrame;
	                    _Active = m_Loop;
	                }
				}else{
					// Going backward, passing index 0 wraps to the last frame.
					if( (_Index = _Index -1) < 0 )
	                {
						//最后一帧 为空
						if(m_LastFrameType == LastFrameType.Empty)
						{
							Disappear();
						}else if(m_LastFrameType == LastFrameType.FirstFrame)
						{
							Stop();
						}
						_Index = _SpriteNames.Count - 1;
	                    _Active = m_Loop;
	                }
				}
                // When playback has just ended, the sprite is left as Stop or Disappear set it.
                if( _Active )
                {
                    _Sprite.spriteName=_SpriteNames[_Index];
                    if(m_PixelPerfect)
                    {
                            _Sprite.MakePixelPerfect();
                    }
                }
			}
		}
    }
	
	public void RebuildSpriteList()
	{
		// Fetched here as well as in Start because Play or the m_NamePrefix setter can call this
		// earlier.
		if(_Sprite == null)
		{
			_Sprite = GetComponent<UISprite>();
		}
		
		_SpriteNames.Clear();
			
		if(_Sprite != null && _Sprite.atlas != null)
		{		
			List<UISpriteData> sprites = _Sprite.atlas.spriteList;
			for(int i = 0, c = sprites.Count; i < c; ++i)
			{
				UISpriteData sprite = sprites[i];

				// An empty prefix takes every sprite in the atlas.
				if(string.IsNullOrEmpty(m_Prefix) || sprite.name.StartsWith(m_Prefix))
				{
					_SpriteNames.Add(sprite.name);
				}
			}
			_SpriteNames.Sort();
		}

		// Durations are regenerated only when the array is empty, so a prefix change that alters
		// the frame count keeps the old array.
		if( m_FixedDeltas.Length == 0 )
		{
			FixDeltas();
		}
	}

	public void FixDeltas()
	{
        m_FixedDeltas = new float[ _SpriteNames.Count ];
        for(int i = 0; i < _SpriteNames.Count; i++)
        {
            m_FixedDeltas[i] = m_DefaultDelta;
        }
	}

	public void Play(bool isForward = true)
	{
		_IsForward = isForward;
		RebuildSpriteList();
		// Appear runs after m_Delay, and _TempDelta starts at -m_Delay, so the first frame lasts
		// the delay plus its duration: 0.5 + 0.1 means the first change comes at 0.6 s.
		Invoke("Appear",m_Delay);	
		
		_Active = true;
		_TempDelta = 0;
        _TempDelta-=m_Delay;
		if(!_IsForward)
		{
            // Backward play resumes from the current index, or from the last frame if it is at 0;
            // forward play always restarts at m_StartFrame.
            if( _Index == 0 )
            {
                _Index = _SpriteNames.Count -1;
            }
		}else
		{
        	_Index = m_StartFrame;
		}
        // Needs at least one matching sprite; with an empty list this indexer throws.
        _Sprite.spriteName = _SpriteNames[_Index];
	}

	public void Pause()
	{
		_Active = false;
	}

	public void EndPause()
	{
		_Active = true;
	}

	public void Disappear()
	{
		_Sprite.alpha = 0f;
	}

	public void Appear()
	{
		_Sprite.alpha = 255f;
	}

	/// <summary>
	/// Shows the given frame, makes the sprite visible and halts; frame is not range-checked.
	/// </summary>
	public void Stop(int frame)
	{
		_Active = false;
		_Index = frame;
		_Sprite.spriteName = _SpriteNames[_Index];

		Appear();

		if(m_PixelPerfect)
		{
			_Sprite.MakePixelPerfect();
		}
	}

	/// <summary>
	/// Goes back to frame 0 without changing alpha or applying MakePixelPerfect.
	/// </summary>
	public void Stop()
	{
		_Active = false;
		_Index = 0;
		_Sprite.spriteName = _SpriteNames[_Index];
	}
}
