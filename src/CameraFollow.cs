/*
 * Moves the attached camera each LateUpdate part of the way toward the target plus fixed offsets,
 * and can clamp x and y to bounds. Awake adjusts those bounds once for how much wider or narrower
 * the real screen is than the design resolution.
 */
using UnityEngine;

/// <summary>
/// 摄像机跟随脚本
/// </summary>

[AddComponentMenu("Norvalia/CameraFollow")]
public class CameraFollow : MonoBehaviour {
	//设计分辨率
	public Vector2 _DefaultResolution = new Vector2(1024,768);
	
	//最大X Y的值
	public Vector2 _MaxXAndY;
	//最小X Y的值
	public Vector2 _MinXAndY;
	
	//水平移动的渐变效果
	public float _XSmooth=1f;
	//垂直移动的渐变效果
	public float _YSmooth=1f;
	//跟随对象游戏对象
	public Transform _Target;
	//水平偏移量
	public float _XOffset;
	//垂直偏移量
	public float _YOffset;

	//摄像机的transform组件
	private Transform m_Transform;
	//摄像机是否需要限制移动范围
	private bool m_Limit;
	
	void Awake()
	{
		m_Transform = transform;
		
		
		// Bounds count as set if either vector is non-zero; leaving both at zero turns clamping
		// off for the camera's lifetime.
		if( _MaxXAndY !=Vector2.zero ||  _MinXAndY != Vector2.zero)
		{
			m_Limit = true;

			// Moves each x bound inward by the extra half-width a wider-than-design screen shows:
			// with design 1024x768 (1.333), aspect 1.778 and orthographic size 5, both bounds move
			// in by about 2.22.
			_MaxXAndY.x -= (GetComponent<Camera>().aspect - _DefaultResolution.x/_DefaultResolution.y)*GetComponent<Camera>().orthographicSize;
			_MinXAndY.x += (GetComponent<Camera>().aspect - _DefaultResolution.x/_DefaultResolution.y)*GetComponent<Camera>().orthographicSize;
		}else{
			m_Limit = false;
		}
	}
	
	/// <summary>
	/// 摄像机随跟随对象移动
	/// </summary>
	void LateUpdate()
	{
		FollowTarget();
			
	}
	/// <summary>
	/// Follows the target.
	/// </summary>
	void FollowTarget()
	{
		float x;
		float y;
		
		//插值算法：插值是使摄像机跟随目标移动更平滑

		
		x = Mathf.Lerp(m_Transform.position.x, _Target.position.x + _XOffset, Time.deltaTime * _XSmooth);
		// Each axis covers Time.deltaTime times its smooth factor of the remaining gap per frame;
		// Lerp clamps that fraction to 1, so a large factor makes the camera snap.
		y = Mathf.Lerp(m_Transform.position.y, _Target.position.y + _YOffset, Time.deltaTime * _YSmooth);
		
		
		if( m_Limit )
		{
			if(x > _MaxXAndY.x)
			{
				x = _MaxXAndY.x;
			}
			if(x < _MinXAndY.x)
			{
				x = _MinXAndY.x;
			}
			if(y > _MaxXAndY.y)
			{
				y  = _MaxXAndY.y;
			}
			if(y < _MinXAndY.y)
			{
				y  = _MinXAndY.y;
			}
		}
		// z is carried over so the camera keeps its depth.
		m_Transform.position = new Vector3(x,y,m_Transform.position.z);
	}
}
