/*
 * Switches two child anchors on or off from an optional obstacle: the pair is active when no
 * obstacle is set or the obstacle reports inactive.
 */
using UnityEngine;

public class ChackerAnchorPair : MonoBehaviour
{
	public InteractiveObject m_Obstacle;
	protected bool m_IsActive;
	protected ChackerAnchor m_A , m_B;
	protected Collider2D m_Chacker;

	// Use this for initialization
	void Start ()
	{
		if ( m_Obstacle ){
			UpdateObstacle();		
		}

		m_A = transform.FindChild( "Anchor A" ).GetComponentInChildren<ChackerAnchor>();
		m_B = transform.FindChild( "Anchor B" ).GetComponentInChildren<ChackerAnchor>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Once the pair becomes active, Update stops calling UpdateAnchors, so the anchors keep
		// their last state.
		if ( ! m_IsActive ){
			UpdateObstacle();
			UpdateAnchors();
		}
	}

	protected void UpdateObstacle(){
		if ( m_Obstacle ){
			m_IsActive = ! m_Obstacle.IsActive();
		}else{
			m_IsActive = true;
		}
	}

	protected void UpdateAnchors(){
		m_A.SetActive( m_IsActive );
		m_B.SetActive( m_IsActive );
	}

	public bool IsActive(){
		UpdateObstacle();
		return m_IsActive;
	}
}
