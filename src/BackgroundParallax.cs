/*
 * Moves the object along x opposite the main camera's x only, by intensity × 0.1 × camera x. With
 * intensity 2, a camera at x 10 puts it 2 units left of its start; with no camera found it stays
 * at its start.
 */
using UnityEngine;

public class BackgroundParallax : MonoBehaviour {
	
	protected Vector3		    m_DefaultPosition;
	protected Transform		m_CameraPosition;
	protected GameObject	m_MainCamera;
	
	public float intensity;
	
	void Start()
	{
		m_DefaultPosition	= transform.position;
		m_MainCamera		= GameObject.FindGameObjectWithTag("MainCamera");
	}
	
	void Update()
	{
		
		Vector3 cameraPos = Vector3.zero;
		
		if(m_MainCamera)
		{
			cameraPos = m_MainCamera.transform.position;
		}
		
		cameraPos[2] = 0;
		cameraPos[1] = 0;
		
		transform.position = m_DefaultPosition - intensity * 0.1f * cameraPos;
	}
}
