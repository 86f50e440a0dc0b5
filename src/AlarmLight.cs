/*
 * Spins the object about Y by m_RotationSpeed degrees per frame while the game runs and an alarm
 * is triggered.
 */
using UnityEngine;

public class AlarmLight : MonoBehaviour {
	
	public float m_RotationSpeed = 0.0f;
	
	void Start()
	{
	}
	
	void Update()
	{
		if(Singleton<GameManager>.Instance.IsRunning() && Singleton<GameManager>.Instance.AlarmTriggered())
		{
			transform.Rotate(0.0f, m_RotationSpeed, 0.0f);
		}
	}
}
