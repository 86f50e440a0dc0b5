/*
 * Makes the Chacker object sneak while it is inside this 2D trigger and the zone is active, and
 * stop when it leaves or the zone is switched off; with no object named Chacker in the scene, the
 * zone disables itself at Start.
 */
using UnityEngine;

public class LaserZone : MonoBehaviour {
	protected GameObject m_Chacker;
	protected bool m_IsActive = true;

	// Use this for initialization
	void Start () {
		if ( GameObject.Find("Chacker") ){
			m_Chacker = GameObject.Find("Chacker");
		}else{
			this.gameObject.SetActive( false );
		}
	}
	
	
	void OnTriggerEnter2D( Collider2D other ){
		if ( other.gameObject.Equals( m_Chacker ) && m_IsActive ){
			m_Chacker.GetComponentInChildren<ChackerControl>().StartSneaking();
		}
	}
	
	void OnTriggerStay2D( Collider2D other ){
		if ( other.gameObject.Equals( m_Chacker ) ){
			if ( m_IsActive ){
				m_Chacker.GetComponentInChildren<ChackerControl>().StartSneaking();
			}else{
				m_Chacker.GetComponentInChildren<ChackerControl>().StopSneaking();
			}
		}
	}

	void OnTriggerExit2D( Collider2D other ){
		if ( other.gameObject.Equals( m_Chacker ) ){
			m_Chacker.GetComponentInChildren<ChackerControl>().StopSneaking();
		}
	}
	
	public void SetActive( bool state ){
		m_IsActive=state;
	}
}
