/*
 * Keeps the main orthographic camera's zoom and position within a rectangle read from the Min and
 * Max children of m_SceneBounds. Zoom is a fraction m_Zoom in [0, m_MaximumZoom], and the view
 * size is always default size × (1 − m_Zoom), so Pinch accumulates zoom while Zoom sets it from a
 * 0..1 fraction. ComputeCorrectedPosition and GetLongestTranslation treat orthographic size as the
 * view's half-height and aspect × size as its half-width, pushing the view rectangle back inside
 * the bounds or measuring the room left. IsBlockedByBounds combines that room with the position
 * saved by SetPosition.
 */
using UnityEngine;

public class CameraManager : Singleton<CameraManager> {
	
	public GameObject m_SceneBounds;
	
	public float m_ZoomIntensity;
	public float m_CameraMinimumSize;
	
	protected Vector3 m_SceneBoundsMin;
	protected Vector3 m_SceneBoundsMax;
	
	protected float m_CameraDefaultSize;
	
	protected float m_Zoom;
	protected float m_MaximumZoom;
	
	/// <summary>
	/// Updated only by SetPosition; Slide and CorrectCameraPosition leave it unchanged.
	/// </summary>
	protected Vector2 m_PositionPrevious;
	
	void Awake ()
	{
		m_PositionPrevious = Vector2.zero;
		
		m_CameraDefaultSize = Camera.main.orthographicSize;
		
		m_Zoom = 0.0f;
		
		if(m_SceneBounds)
		{
			m_SceneBoundsMin	= m_SceneBounds.transform.FindChild("Min").transform.position;
			m_SceneBoundsMax	= m_SceneBounds.transform.FindChild("Max").transform.position;
			
			// Zooming to m_MaximumZoom shrinks the camera exactly to m_CameraMinimumSize: default
			// 10 and minimum 4 give 0.6, and 10 × (1 − 0.6) = 4. Without bounds this stays 0, so
			// every zoom clamps to 0.
			m_MaximumZoom = 1.0f - m_CameraMinimumSize / m_CameraDefaultSize;
		}
		else
		{
			Debug.LogError("[CameraManager] Scene's bounds are missing");
		}
	}
	
	public void SetPosition(Vector2 position)
	{
		m_PositionPrevious = Camera.main.transform.position;
		Camera.main.transform.position = new Vector3 (position.x, position.y, Camera.main.transform.position.z);
	}
	
	public void Slide (Vector2 relativeTranslation)
	{
		Camera.main.transform.position += new Vector3(relativeTranslation.x, relativeTranslation.y, 0.0f);
	}
	
	public void Pinch (float pinch) 
	{
		// Pinch deltas add up across calls; a positive pinch zooms in, and the clamps stop it at
		// the default size and the minimum size.
		m_Zoom += pinch * m_ZoomIntensity;
		
		m_Zoom = Mathf.Max(m_Zoom, 0.0f);
		m_Zoom = Mathf.Min(m_Zoom, m_MaximumZoom);
		
		Camera.main.orthographicSize = m_CameraDefaultSize * (1.0f - m_Zoom);
	}
	
	public void Zoom (float zoom)
	{
		// zoom is a 0..1 fraction of the maximum zoom, as ZoomPercentage gives it.
		m_Zoom = zoom * m_MaximumZoom;
		
		m_Zoom = Mathf.Max(m_Zoom, 0.0f);
		m_Zoom = Mathf.Min(m_Zoom, m_MaximumZoom);
		
		Camera.main.orthographicSize = m_CameraDefaultSize * (1.0f - m_Zoom);
	}
	
	public void CorrectCameraPosition ()
	{
		Vector2 correction = ComputeCorrectedPosition(Camera.main.transform.position, ZoomPercentage);
		Camera.main.transform.position = new Vector3(correction.x, correction.y, Camera.main.transform.position.z);
	}
	
	public Vector2 ComputeCorrectedPosition (Vector2 position, float zoom)
	{
		// The zoom fraction is turned into the zoom level the camera would have, so a position can
		// be corrected for a zoom not yet applied.
		float zoomRate = zoom * m_MaximumZoom;
		
		zoomRate = Mathf.Max(zoomRate, 0.0f);
		zoomRate = Mathf.Min(zoomRate, m_MaximumZoom);
		
		float orthographicSize 	= m_CameraDefaultSize *  (1.0f - zoomRate);
		float height = orthographicSize;
		float width = Camera.main.aspect * orthographicSize;
		
		Vector2 correction	= new Vector2(0, 0);
		float distance		= 0.0f;
		
		Vector3 bottomLeftPosition = (Vector3)position + new Vector3(-1.0f, 0.0f, 0.0f) * width + new Vector3(0.0f, -1.0f, 0.0f) * height;
		
		distance = bottomLeftPosition.x - m_SceneBoundsMin.x;
		
		if(distance < 0.0f)
		{
			// Each edge that sticks out pushes the position back by the overshoot: bounds min x 0,
			// position x 3 and half-width 5 give a left edge at −2, so x is corrected to 5.
			correction.x -= distance;
		}
		
		distance = bottomLeftPosition.y - m_SceneBoundsMin.y;
		
		if(distance < 0.0f)
		{
			correction.y -= distance;
		}
		
		Vector3 topRightPosition = (Vector3)position + new Vector3(1.0f, 0.0f, 0.0f) * width + new Vector3(0.0f, 1.0f, 0.0f) * height;
		
		distance = topRightPosition.x - m_SceneBoundsMax.x;
		
		if(distance > 0.0f)
		{
			correction.x -= distance;
		}
		
		distance = topRightPosition.y - m_SceneBoundsMax.y;
		
		if(distance > 0.0f)
		{
			correction.y -= distance;
		}
		
		return position + correction;
	}
	
	public Vector2 GetLongestTranslation (Vector2 direction)
	{
		float orthographicSize 		= Camera.main.orthographicSize;
		float height 				= orthographicSize;
		float width 				= Camera.main.aspect * orthographicSize;
		
		Vector2 translation			= new Vector2(0, 0);
		Vector3 bottomLeftPosition	= Camera.main.transform.position + new Vector3(-1.0f, 0.0f, 0.0f) * width + new Vector3(0.0f, -1.0f, 0.0f) * height;
		Vector3 topRightPosition	= Camera.main.transform.position + new Vector3(1.0f, 0.0f, 0.0f) * width + new Vector3(0.0f, 1.0f, 0.0f) * height;
		
		float distance				= 0.0f;
		
		// For each nonzero direction component, the room between the current view edge and the
		// bound on that side, clamped at 0 and signed like the direction; a zero component gives
		// 0.
		if(direction.x < 0.0f)
		{
			distance = bottomLeftPosition.x - m_SceneBoundsMin.x;
			translation.x = -Mathf.Max(0, distance); 
		}
		
		if(direction.x > 0.0f)
		{
			distance = m_SceneBoundsMax.x - topRightPosition.x;
			translation.x = Mathf.Max(0, distance);
		}
		
		if(direction.y < 0.0f)
		{
			distance = bottomLeftPosition.y - m_SceneBoundsMin.y;
			translation.y = -Mathf.Max(0, distance);
		}
		
		if(direction.y > 0.0f)
		{
			distance = m_SceneBoundsMax.y - topRightPosition.y;
			translation.y = Mathf.Max(0, distance);
		}
		
		return translation;
	}
	
	public bool IsBlockedByBounds (Vector2 direction)
	{
		Vector2 longestTranslation = GetLongestTranslation(direction);
		// True when the camera has not moved since the last SetPosition, or when every nonzero
		// component of direction has no room left. The four clauses cover the four sign
		// combinations; a zero direction always counts as blocked.
		return (m_PositionPrevious == (Vector2)Camera.main.transform.position) ||
					((direction.x == 0.0f || (direction.x < 0.0f && longestTranslation.x == 0.0f)) && 
					(direction.y == 0.0f || (direction.y < 0.0f && longestTranslation.y == 0.0f))) ||
					((direction.x == 0.0f || (direction.x < 0.0f && longestTranslation.x == 0.0f)) && 
					(direction.y == 0.0f || (direction.y > 0.0f && longestTranslation.y == 0.0f))) ||
					((direction.x == 0.0f || (direction.x > 0.0f && longestTranslation.x == 0.0f)) && 
					(direction.y == 0.0f || (direction.y < 0.0f && longestTranslation.y == 0.0f))) ||
					((direction.x == 0.0f || (direction.x > 0.0f && longestTranslation.x == 0.0f)) && 
					(direction.y == 0.0f || (direction.y > 0.0f && longestTranslation.y == 0.0f)));
	}
	
	public void ReturnToDefaultZoom ()
	{
		m_Zoom = 0.0f;
		Camera.main.orthographicSize = m_CameraDefaultSize;
	}
	
	public float ZoomPercentage
	{
		get
		{
			return m_Zoom / m_MaximumZoom;
		}
	}
	
	public static float ConvertScreenHeightPercentageIntoScale(float percentage)
	{
		// Orthographic size is half the view height, so size 5 and percentage 0.5 give 5 world
		// units, half the visible height.
		return Camera.main.orthographicSize * 2 * percentage;
	}
	
	public static float ConvertScreenWidthPercentageIntoScale(float percentage)
	{
		return Camera.main.aspect * Camera.main.orthographicSize * 2 * percentage;
	}
	
	public Vector3 GetMaxBound()
	{
		return m_SceneBoundsMax;
	}
	
	public Vector3 GetMinBound()
	{
		return m_SceneBoundsMin;
	}		
}
