/*
 * Swings the object around z between two local angles, but only while the game manager reports the
 * game running.
 */
using UnityEngine;

public class LightProjector : MonoBehaviour {
	public bool m_RotatingRight;
	public float m_AngleMin;
	public float m_AngleMax;
	public float m_RotatingSpeed = 1;

	// Use this for initialization
	void Start () {
	}
	 
	// Update is called once per frame
	void Update () {
		if ( Singleton<GameManager>.Instance.IsRunning() ){
			Rotate();
		}
	}

	private void Rotate(){
		// ---- rotation
		float angle = transform.localEulerAngles.z;
		// localEulerAngles.z is read in the 0 to 360 range, so the limits must be given in that
		// range; each frame turns m_RotatingSpeed/10 degrees, 0.1 at the default.
		if ( angle < m_AngleMin || angle > m_AngleMax) {
			m_RotatingRight = ! m_RotatingRight;
		}
		if ( m_RotatingRight ){
			transform.Rotate( new Vector3( 0.0f , 0.0f , 1.0f ) , m_RotatingSpeed / 10 );
		}else{
			transform.Rotate( new Vector3( 0.0f , 0.0f , 1.0f ) , - m_RotatingSpeed / 10 );
		}
		// ---- [end]
	}
}
