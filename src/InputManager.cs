/*
 * A touch state machine advanced once per UpdateInput call. One contact starts a potential click,
 * which becomes a slide if it is held longer than m_ContactTimeDelay or moves past
 * m_ContactDistanceForSliding, or a click when it is released; two contacts start a pinch. A click
 * lasts for one update and then returns to NONE. Slides and pinches store a per-update delta for
 * GetSlide and GetPinch. Target eases the camera toward a bounds-corrected point, and a locked
 * target holds TARGETING, which no branch handles, so touches are ignored until the camera
 * arrives.
 */
using UnityEngine;

public class InputManager : Singleton<InputManager> {
	
	public enum InteractionMode
	{
		NONE,
		POTENTIAL_CLICK,
		CLICK,
		SLIDE,
		PINCH,
		TARGETING
	}
	
	public GUIText m_Text;
	
	protected float	m_ContactTimeStart;
	public float m_ContactTimeDelay;
	public float m_ContactDistanceForSliding;
	
	protected IDeviceInputReader	m_InputReader;
	protected InteractionMode 		m_Interaction;
	
	protected Vector3 m_ContactPositionPrevious;
	protected Vector3 m_ContactPositionCurrent;
	
	protected float m_PinchRadiusPrevious;
	protected float m_PinchRadiusCurrent;
	
	protected Vector3	m_Slide;
	protected float 	m_Pinch;
	
	protected bool m_Targeting = false;
	protected Vector2 m_CameraTarget;
	protected bool m_TargetingLocked = false;
	protected float m_CameraSpeed = 2.0f;
	
	void Awake ()
	{
		m_InputReader = new TouchScreenInputReader();
		
		m_Interaction = InteractionMode.NONE;
	}
	
	public void UpdateInput ()
	{
		// The last reading becomes the previous one before any new reading, so each slide or pinch
		// delta covers one update.
		m_ContactPositionPrevious	= m_ContactPositionCurrent;
		m_PinchRadiusPrevious		= m_PinchRadiusCurrent;
		
		if(m_Targeting)
		{
			// Lerp at 0.02 covers 2% of the remaining distance per update, so a target 50 units
			// away moves the camera 1 unit. The move stops within 1 unit without snapping onto the
			// target.
			Vector2 nextPosition = Vector2.Lerp(Camera.main.transform.position, m_CameraTarget, 0.02f);
			Vector3 newPosition = new Vector3(nextPosition.x, nextPosition.y, Camera.main.transform.position.z);
			
			if(Vector2.Distance(m_CameraTarget, Camera.main.transform.position) < 1.0f)
			{
				m_Targeting = false;
				
				if(m_TargetingLocked)
				{
					m_TargetingLocked = false;
					ChangeInteractionMode(InteractionMode.NONE);
				}
			}
			else
			{			
				Camera.main.transform.position = newPosition;	
				CameraManager.Instance.CorrectCameraPosition();
			}
		}
		
		if(m_Interaction == InteractionMode.NONE)
		{		
			if(m_InputReader.HasOneContact())
			{
				ChangeInteractionMode(InteractionMode.POTENTIAL_CLICK);
			}
			else if(m_InputReader.HasTwoContacts())
			{
				m_Targeting = false;
				ChangeInteractionMode(InteractionMode.PINCH);
			}
		}
		else if(m_Interaction == InteractionMode.POTENTIAL_CLICK)
		{
			if(m_InputReader.HasOneContact())
			{	
				// m_ContactPositionCurrent still holds the touch-down position here, so the
				// distance is measured from where the touch began.
				if(Time.time - m_ContactTimeStart  > m_ContactTimeDelay || Vector3.Distance(m_ContactPositionCurrent, m_InputReader.GetFirstContactPosition()) > m_ContactDistanceForSliding)
				{
					m_Targeting = false;
					ChangeInteractionMode(InteractionMode.SLIDE);
				}
			}
			else if(m_InputReader.HasTwoContacts())
			{
				m_Targeting = false;
				ChangeInteractionMode(InteractionMode.PINCH);
			}
			else
			{
				m_Targeting = false;
				// Neither one nor two contacts remain, so the touch ended before it turned into a
				// slide.
				ChangeInteractionMode(InteractionMode.CLICK);
			}
		}
		else if(m_Interaction == InteractionMode.CLICK)
		{
			ChangeInteractionMode(InteractionMode.NONE);
		}
		else if(IsSliding())
		{
			if(m_InputReader.HasOneContact())
			{
				m_ContactPositionCurrent = m_InputReader.GetFirstContactPosition();
				// Previous minus current in world space: dragging the finger right gives a
				// negative x, so applying the slide moves the camera opposite to the drag and the
				// scene follows the finger.
				m_Slide = Camera.main.ScreenToWorldPoint(m_ContactPositionPrevious) - Camera.main.ScreenToWorldPoint(m_ContactPositionCurrent);
			}
			else
			{
				ChangeInteractionMode(InteractionMode.NONE);
			}
		}
		else if(IsPinching())
		{
			if(m_InputReader.HasTwoContacts())
			{
				m_PinchRadiusCurrent = m_InputReader.GetPinchLength();
				// Positive when the fingers spread apart, negative when they close.
				m_Pinch = m_PinchRadiusCurrent - m_PinchRadiusPrevious;
			}
			else
			{
				ChangeInteractionMode(InteractionMode.NONE);
			}
		}
	}	
	
	/// <summary>
	/// Entering a mode seeds the reference values, so the first delta is measured from the entry
	/// point. Entering NONE clears the deltas, so readers see zero after release.
	/// </summary>
	public void ChangeInteractionMode (InteractionMode interactionMode)
	{
		m_Interaction = interactionMode;
		
		switch(interactionMode)
		{
		case InteractionMode.NONE:
			m_Slide = new Vector3(0.0f, 0.0f, 0.0f);
			m_Pinch = 0.0f;
			break;
		case InteractionMode.POTENTIAL_CLICK:
			m_ContactTimeStart = Time.time;
			m_ContactPositionCurrent = m_InputReader.GetFirstContactPosition();
			break;
		case InteractionMode.SLIDE:
			m_ContactPositionCurrent = m_InputReader.GetFirstContactPosition();
			break;
		case InteractionMode.PINCH:
			m_PinchRadiusCurrent = m_InputReader.GetPinchLength();
			break;
		}
	}
	
	public Vector2 GetScreenSpaceInteractionPosition () 
	{
		// In CLICK the contact has already ended, so the position stored when the touch began is
		// used.
		if(m_Interaction == InteractionMode.CLICK)
		{
			return m_ContactPositionCurrent;
		}
		
		return m_InputReader.GetFirstContactPosition();
	}
	
	public Vector2 GetWorldSpaceInteractionPosition () 
	{
		if(m_Interaction == InteractionMode.CLICK)
		{
			return Camera.main.ScreenToWorldPoint(m_ContactPositionCurrent);
		}
		
		return Camera.main.ScreenToWorldPoint(m_InputReader.GetFirstContactPosition());
	}
	
	public bool IsSliding()
	{
		return m_Interaction == InteractionMode.SLIDE;
	}
	
	public bool IsPinching ()
	{
		return m_Interaction == InteractionMode.PINCH;
	}
	
	public Vector2 GetSlide ()
	{
		return m_Slide;
	}
	
	public float GetPinch ()
	{
		return m_Pinch;
	}
	
	public bool IsInteracting()
	{
		return m_Interaction != InteractionMode.NONE;
	}
	
	public bool IsClicking()
	{
		return m_Interaction == InteractionMode.CLICK;
	}
	
	public void ShowDebugMessage (string message)
	{
	}
	
	public void Target (Vector2 target, bool locked)
	{
		m_Targeting = true;
		// The target is corrected for the current zoom, so the camera aims at the nearest position
		// whose view stays inside the scene bounds.
		m_CameraTarget = Singleton<CameraManager>.Instance.ComputeCorrectedPosition(target, CameraManager.Instance.ZoomPercentage);
		m_TargetingLocked = locked;
		
		if(locked)
			ChangeInteractionMode(InteractionMode.TARGETING);
	}
}
