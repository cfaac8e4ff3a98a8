/*
 * Reads the shader name of each shared material on this object's renderer, then reassigns each
 * material the shader that Shader.Find returns for that name.
 */
using UnityEngine;

/// <summary>
/// 回复BUNDLE中shader
/// </summary>
public class ApplyCustomShader : MonoBehaviour {
	
	Material[] m_Materials;
	string[] m_Shaders;
	
	// Use this for initialization
	void Start () 
	{
		m_Materials = gameObject.GetComponent<Renderer>().sharedMaterials;

		m_Shaders = new string[m_Materials.Length];
		for( int i=0; i < m_Materials.Length; i++ )
		{
			m_Shaders[i] = m_Materials[i].shader.name;
		}
		for( int i=0; i < m_Materials.Length; i++ )
		{
			m_Materials[i].shader = Shader.Find(m_Shaders[i]);
		}

	

	}
}
