/*
 * Drifts the object right along its own x axis at a random speed. Once its local x passes half of
 * _MoveWidth it wraps to minus half and gets a new speed. With the default 4096 it wraps at 2048
 * and reappears at -2048.
 */
using UnityEngine;

/// <summary>
/// 云朵移动
/// </summary>
[AddComponentMenu("Norvalia/CloudMove")]
public class CloudMove : MonoBehaviour
{
	//移动速度
	public float _MinSpeed = 0.01f;
	public float _MaxSpeed = 0.05f;
	
	public int _MoveWidth = 4096;

	private float m_Speed;

	private Transform m_Transform;
    // Use this for initialization
    void Start()
    {
    	m_Speed = Random.Range(_MinSpeed, _MaxSpeed);
    	m_Transform = transform;
    }
    // Update is called once per frame
    void Update()
    {
    	m_Transform.Translate(Vector3.right * Time.deltaTime * m_Speed );
    	
    	if( m_Transform.localPosition.x > (_MoveWidth*0.5f))
    	{
    		// This two-argument Vector3 sets local z to 0 on every wrap.
    		m_Transform.localPosition = new Vector3( (_MoveWidth*-0.5f), m_Transform.localPosition.y );
    		m_Speed = Random.Range(_MinSpeed, _MaxSpeed);
    	}
    }
}
