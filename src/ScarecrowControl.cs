/*
 * Guard logic: each time m_WaitTime seconds have passed it turns around, mirroring its x scale and
 * any child light, but only while the game runs or is in observation mode. If the game manager
 * reports the character detected, it calls Lose instead. OnDetected computes a stop point short of
 * the target, shows the exclamation mark and reports a guard loss with that point.
 */
using UnityEngine;

public class ScarecrowControl : BaseClass {
	public float m_MaxSpeed = 2.5f;
	public bool m_IsActive = true;
	protected bool m_IsMoving;
	protected Vector2 m_Target;
	protected Vector2 m_PositionPrevious;
	protected Vector2 m_Position;
	protected bool m_FacingRight;
	protected float m_WaitStart= -1;
	public float m_WaitTime;
	protected Animator m_Animator;
	protected bool m_IsAsleep = false;
	protected Animation m_ExternalAnimations = null;
	protected bool m_BounceToTheRight = false;
	protected ExclamationPoint m_ExclamationPoint;
	
	// Use this for initialization
	void Start () {
		m_WaitStart = Time.time;
		m_FacingRight = true;
		m_ExclamationPoint = transform.parent.FindChild("ExclamationPointParent").GetComponent<ExclamationPoint>();
	}
	
	void FixedUpdate( ){
		GameManager gameManager= Singleton<GameManager>.Instance;
		if ( gameManager.IsCharacterDetected() ){
			gameManager.Lose("a guard");
		}else{
			if ( !gameManager.IsRunning() && !gameManager.IsInObservationMode() ){
				return;
			}
			if ( m_WaitStart + m_WaitTime < Time.time ){
				Flip();
				m_WaitStart = Time.time;
			}
		}
	}

	protected void Flip(){
		// ---- flip the lights
		Light lgt = GetComponentInChildren<Light>();
		if ( lgt ){
			lgt.transform.Rotate( 0.0f , 180.0f , 0.0f );
		}
		// -----------------------
		
		// ---- change state
		m_FacingRight = ! m_FacingRight;
		Vector3 newScale = transform.localScale;
		newScale.x *= -1;
		transform.localScale = newScale;
		// ---- [end]
	}
	
	public void OnDetected( Vector3 target ){
		// The point lies on the line to the target but 2 units short of it, never behind the
		// guard: at 5 units away it lands 3 units along the line, at 1.5 units it stays on the
		// guard.
		m_Target = (Vector2)transform.position + ( ((Vector2)target - (Vector2)transform.position).normalized * Mathf.Max( 0.0f, Vector2.Distance( (Vector2)target, (Vector2)transform.position ) - 2 ) );
		m_ExclamationPoint.Show();
		Singleton<GameManager>.Instance.LoseByGuard( m_Target );
	}
}
