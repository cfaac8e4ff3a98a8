/*
 * Moves a cloud right in FixedUpdate and keeps it within _MoveWidth of the main camera
 * horizontally. When it strays more than half that width to either side, it is placed at the
 * opposite edge at its fixed height above the camera, with a new speed and scale. After a wrap
 * there is a 30% chance it is hidden and frozen until a delayed callback through
 * App.MgrTool.YieldMethod re-places and shows it.
 */
using UnityEngine;

/// <summary>
/// 云朵移动
/// </summary>
[AddComponentMenu("Norvalia/CloudSmartMove")]
public class CloudSmartMove : MonoBehaviour
{
	//移动速度
	public float _MinSpeed = 0.1f;
	public float _MaxSpeed = 0.5f;
	
	public float _MoveWidth = 80;

	
    Transform m_Transform;
    Transform m_Camera;

    float m_Speed;
	float m_Y;

	bool m_HideFlag;
	SpriteRenderer m_Sprite;

    // Use this for initialization
    void Start()
    {
    	m_Sprite = GetComponent<SpriteRenderer>();

    	m_Speed = Random.Range(_MinSpeed, _MaxSpeed);
        m_Transform = transform;
    	m_Camera = Camera.main.transform;
		// Picked once, so every wrap puts the cloud at the same height relative to the camera.
		m_Y = Random.Range(-6f, 11f);

        // Rescales the width from a 4:3 screen to the real aspect: 80 at 16:9 becomes about 106.7.
        // Start overwrites the public field.
        _MoveWidth = _MoveWidth / 1.3333334f * Camera.main.aspect;
    }
    // Update is called once per frame
    void FixedUpdate()
    {
		// While hidden the cloud neither moves nor checks its distance, so the delayed callback is
		// the only way it comes back.
		if( m_HideFlag )
		{
			return;
		}

        // Inside FixedUpdate, Time.deltaTime gives the fixed step, so speed stays in units per
        // second.
        m_Transform.Translate(Vector3.right * Time.deltaTime * m_Speed );
    	
    	if( m_Transform.position.x - m_Camera.position.x > (_MoveWidth * 0.5f) )
    	{
            m_Transform.position = new Vector3((m_Camera.position.x - (_MoveWidth * 0.5f)), m_Y + m_Camera.position.y, m_Transform.position.z);
    		m_Speed = Random.Range(_MinSpeed, _MaxSpeed);
            m_Transform.localScale = Vector3.one * Random.Range(0.8f,1.2f);

			// Random.value above 0.7 happens about 30% of the time.
			if(Random.value > 0.7f)
			{
				m_HideFlag = true;
				m_Sprite.enabled = false;

				// The callback re-reads the camera position when it runs, so the cloud comes back
				// at the edge of the current view and not where it wrapped.
				App.MgrTool.YieldMethod(3,delegate(){

					m_HideFlag = false;
					m_Sprite.enabled = true;
		            m_Transform.position = new Vector3((m_Camera.position.x - (_MoveWidth * 0.5f)), m_Y + m_Camera.position.y, m_Transform.position.z);
		    		m_Speed = Random.Range(_MinSpeed, _MaxSpeed);
		            m_Transform.localScale = Vector3.one * Random.Range(0.8f,1.2f);
					
				});
			}
    	}else if(m_Camera.position.x - m_Transform.position.x > (_MoveWidth * 0.5f))
		{
			// A cloud left too far behind on the left is moved to the right edge of the view.
			m_Transform.position = new Vector3((m_Camera.position.x + (_MoveWidth * 0.5f)), m_Y + m_Camera.position.y, m_Transform.position.z);
    		m_Speed = Random.Range(_MinSpeed, _MaxSpeed);
            m_Transform.localScale = Vector3.one * Random.Range(0.8f,1.2f);

			if(Random.value > 0.7f)
			{
				m_HideFlag = true;
				m_Sprite.enabled = false;
				
				App.MgrTool.YieldMethod(3,delegate(){
					
					m_HideFlag = false;
					m_Sprite.enabled = true;
		            m_Transform.position = new Vector3((m_Camera.position.x + (_MoveWidth * 0.5f)), m_Y + m_Camera.position.y, m_Transform.position.z);
		    		m_Speed = Random.Range(_MinSpeed, _MaxSpeed);
		            m_Transform.localScale = Vector3.one * Random.Range(0.8f,1.2f);
					
				});
			}
		}
    }
}
