using UnityEngine;

public class HardwareButtons : MonoBehaviour {

	protected bool 	m_BackPressed = false;
	protected float	m_BackPressStart = 0.0f;
	protected float m_LongPressTime = 2.0f;
	
	void Start () {
	
	}
	
	void Update () {
	
	#if UNITY_ANDROID && !UNITY_EDITOR
		if(m_BackPressed && m_BackPressStart + m_LongPressTime < Time.time)
		{
			Application.Quit();
		}
		
		if(Input.GetKey(KeyCode.Escape))
		{
			if(!m_BackPressed)
			{
				m_BackPressed = true;
				m_BackPressStart = Time.time;
			}
		}
		else
		{
			if(m_BackPressed)
			{
				m_BackPressed = false;
				
				GameManager gameManager = Singleton<GameManager>.Instance;
				
				if(gameManager)
				{
					gameManager.RemoveBackedData();
				}
				
				MainMenusManager.PreSelectedLevel = string.Empty;
				Application.LoadLevel("Main Menu");
			}
		}
	#endif
		
	}
}
