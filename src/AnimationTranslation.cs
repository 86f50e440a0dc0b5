/*
 * Slides the object along +x by a fixed offset per frame while the game runs, from its start
 * position to 10 units past the SceneBounds/Max marker. Once it passes that point, it waits
 * m_DelayUntilRepeat seconds and then jumps back to the start with a randomly adjusted speed.
 */
using UnityEngine;

public class AnimationTranslation : MonoBehaviour
{
	protected Vector3 	m_Offset;
	protected Vector3	m_PositionStart;
	protected Vector3	m_PositionOutOfScreen;
	
	public float m_TranslationSpeed = 1.0f;
	public float m_DelayUntilRepeat = 5.0f;
	protected float	m_TimeOfArrival;
	protected float m_ElapsedTime;
	
	void Start()
	{
		m_PositionStart				= transform.position;
		m_PositionOutOfScreen		= GameObject.Find("SceneBounds/Max").transform.position;
		m_PositionOutOfScreen		+= new Vector3(10, 0, 0);
		
		m_TimeOfArrival				= 0.0f;
		m_ElapsedTime				= 0.0f;
		
		// RestartAnimation computes it again from the changed speed.
		m_Offset 					= new Vector3(m_TranslationSpeed * 0.1f, 0.0f, 0.0f);
	}
	
	void Update()
	{
		if(Singleton<GameManager>.Instance.IsRunning())
		{
			// Every frame spent past the edge refreshes m_TimeOfArrival, but any positive value
			// starts the delay count, and the object keeps moving during the wait.
			if(m_TimeOfArrival > 0.0f)
			{
				m_ElapsedTime += Time.deltaTime;
			
				if(m_ElapsedTime > m_DelayUntilRepeat)
				{
					RestartAnimation();
				}
			}
		
			transform.position += m_Offset;
		
			if(transform.position.x > m_PositionOutOfScreen.x)
			{
				m_TimeOfArrival = Time.time;
			}
		}
	}
	
	void RestartAnimation()
	{
		m_TimeOfArrival				= 0.0f;
		m_ElapsedTime				= 0.0f;
		
		transform.position			= m_PositionStart;
		
		// Speed changes by factor percent, from -15% to +15%, and the changes compound over
		// repeats: speed 1.0 with factor 10 becomes 1.1, an offset of 0.11 per frame.
		float factor = Random.Range(-15.0f, 15.0f);
		float speedRange = m_TranslationSpeed / 100;
		speedRange *= factor;
		m_TranslationSpeed += speedRange;
		m_Offset 					= new Vector3(m_TranslationSpeed * 0.1f, 0.0f, 0.0f);
	}
}
