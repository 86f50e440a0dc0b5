/*
 * Drives a guard as a state machine in FixedUpdate. It patrols between m_A and m_B with a wait at
 * each end, turns in place when not patrolling, and stops taking movement decisions once
 * neutralized. Movement goes through the parent's Rigidbody2D, with the sprite and light flipped
 * toward the direction of travel, and arrival is judged on x only. Once the game reports a
 * detection, only a guard put into WALK_AND_ARREST by OnDetected keeps walking, and it ends the
 * game on reaching its target. Activate and Deactivate pass through to the sibling GuardDetection.
 */
using UnityEngine;

public class GuardControl : BaseClass
{
	public enum Movement
	{
		IDLE,
		WALK,
		WALK_TO_OTHER_MOVEMENT,
		WALK_AND_ARREST,
		BOUNCE,
		WAIT,
		STAY,
		NEUTRALIZED
	};

	public float m_MaxSpeed = 2.5f;
	protected Movement m_MovementCurrent; // Actual movement of the guard
	protected Movement m_MovementNext; // Next movement to run
	protected bool m_IsMoving = false;
	public bool m_IsActive = true; // Indicates whether the guard can catch the player or not

	protected Vector2 m_Target;
	/// <summary>
	/// Time the current wait or turn began. It is -1 before any, so the first Stay turn comes once
	/// Time.time exceeds m_AWait - 1.
	/// </summary>
	protected float m_WaitStart = -1;
	protected Vector2 m_PositionPrevious;
	protected Vector2 m_Position;
	protected bool m_FacingRight;

	/// <summary>
	/// Patrol endpoints. Start overwrites m_A with the starting position, so only m_B comes from
	/// the Inspector.
	/// </summary>
	public Vector2 m_A;
	public Vector2 m_B;
	/// <summary>
	/// Seconds spent at each end; m_AWait is also the turning interval while staying.
	/// </summary>
	public float m_AWait = 0;
	public float m_BWait = 0;

	public bool m_IsPatroling = false;

    protected ParticleSystem m_SleepingEffect = null;

    protected Animator m_Animator = null;
    protected bool m_IsAsleep = false;

    protected Animation m_ExternalAnimations;

    protected bool m_BounceToTheRight;

    protected ExclamationPoint m_ExclamationPoint = null;

	// Use this for initialization
	void Start ()
    {
        m_Animator = GetComponent<Animator>();
        if (!m_Animator)
        {
            Debug.Log("[GuardControl] An animator can be needed on this game object");
        }

		// The guard starts out walking toward m_B.
		m_MovementCurrent = Movement.WALK;

		m_FacingRight = true;
		m_A = transform.position;

		m_Target = m_B;

        m_ExclamationPoint = transform.parent.FindChild("ExclamationPointParent").GetComponent<ExclamationPoint>();

        m_SleepingEffect = GetComponentInChildren<ParticleSystem>();
        if (!m_SleepingEffect)
        {
            Debug.LogError("[Guard Control] Can't find sleeping effect. Revert to prefab.");
        }
        m_SleepingEffect.enableEmission = false;
	}

	// Update is called once per frame
    void FixedUpdate()
    {

        GameManager gm = Singleton<GameManager>.Instance;
        if (gm.IsCharacterDetected())
        {
            // Move's own arrival check already switches the state to WAIT, so Lose is called on
            // the arrival step and the guard stands still from the next step on.
            if (m_MovementCurrent == Movement.WALK_AND_ARREST)
            {
                Move();

                if (this.HasReachedTarget())
                {
                    gm.Lose("a guard");
                }
            }
            else
            {
                // Every other guard freezes its walk animation once a character is detected.
                m_Animator.SetFloat("Speed", 0f);
            }

            return;
        }

        if (!Singleton<GameManager>.Instance.IsRunning() && !Singleton<GameManager>.Instance.IsInObservationMode())
        {
            m_Animator.SetFloat("Speed", 0f);

            return;
        }

        // A non-patrolling guard stays and turns in place until it is neutralized.
        if (!m_IsPatroling && m_MovementCurrent != Movement.NEUTRALIZED)
        {
            m_MovementCurrent = Movement.STAY;
        }
        // IDLE, set by OnCollision, has no branch, so the guard stays put until MoveTo or
        // OnDetected gives it a new state.
        if (m_MovementCurrent == Movement.WALK)
        {
            Move();
        }
        else if (m_MovementCurrent == Movement.WALK_TO_OTHER_MOVEMENT)
        {
            Move();

            if (this.HasReachedTarget())
            {
                this.WaitAtTarget(m_Target);
            }
        }
        else if (m_MovementCurrent == Movement.WAIT)
        {
            WaitAtTarget(m_Target);
        }
        else if (m_MovementCurrent == Movement.STAY)
        {
            this.Stay();
        }
        else if (m_MovementCurrent == Movement.NEUTRALIZED)
        {
        }
	}

	/// <summary>
	/// Stopping sets IDLE and zeroes the horizontal velocity, keeping the vertical part.
	/// </summary>
	public void OnCollision() {
		StopMoving ();
	}

	public void OnDoubleClick(Vector2 click) {
		MoveTo (click);
	}

	private void MoveTo(Vector2 target) {
		m_MovementCurrent = Movement.WALK;
		m_Target = target;
	}
	
	private void Move() {

		// Only the x velocity is set; the current y velocity is kept, so vertical motion such as
		// falling carries on.
		Vector2 v = this.transform.parent.rigidbody2D.velocity;

        m_Position = transform.position;

        m_Animator.SetFloat("Speed", 1f);

		if (m_Target.x > m_Position.x) {
			if (m_FacingRight == false){
				this.Flip();
			}

			this.transform.parent.rigidbody2D.velocity = new Vector2 (m_MaxSpeed, v.y);
		} else {
			if (m_FacingRight == true){
				this.Flip();
			}

			this.transform.parent.rigidbody2D.velocity = new Vector2 (-m_MaxSpeed, v.y);
		}

        m_Animator.SetFloat("Speed", 1f);

		// Check if we reach target
		if (this.HasReachedTarget ()) {
			this.WaitAtTarget(m_Target);
		}
	}
	
	protected bool HasReachedTarget() {
		// Arrival is judged on x alone within 0.1 units; at x 4.95, a target at x 5.0 counts as
		// reached. At 2.5 units/s and a 0.02 s step the guard moves 0.05 per step, so it cannot
		// skip that window.
		return Mathf.Abs (m_Position.x - m_Target.x) < 0.1;
	}
	
	protected void StopMoving()
	{
		m_MovementCurrent = Movement.IDLE;
		this.transform.parent.rigidbody2D.velocity = new Vector2 (0, this.transform.parent.rigidbody2D.velocity.y);

        if (m_Animator)
        {
            m_Animator.SetFloat("Speed", 0f); 
        }
	}
	
	protected void Flip(){

        // Flip mirrors the guard by negating its x scale and turns any child Light half a turn
        // about y.
        Light light =  GetComponentInChildren<Light> ();
        if (light) {
			light.transform.Rotate (0, 180, 0);
		}

		m_FacingRight = !m_FacingRight;

		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}

	protected void NextStep() {

		m_MovementCurrent = Movement.WALK;

		// Any target other than m_A, including one set by MoveTo, is followed by m_A; after
		// walking to a clicked point the guard next heads back to m_A.
		if (m_Target == m_A) {
			m_Target = m_B;
		} else {
			m_Target = m_A;
		}
	}

	void WaitAtTarget(Vector2 target) {
        m_Animator.SetFloat("Speed", 0f);
        // The guard stops where it is while it waits.
        this.transform.parent.rigidbody2D.velocity = new Vector2 (0, this.transform.parent.rigidbody2D.velocity.y);

		float waitTime;
		// Waits at m_A use m_AWait; every other target uses m_BWait.
		if (target == m_A) {
			waitTime = m_AWait;
		} else {
			waitTime = m_BWait;
		}

		// The first call enters WAIT and stamps the time; later calls leave once the wait has
		// passed. Reaching m_B at 10 s with m_BWait 3 starts the next leg on the first step after
		// 13 s.
		if (m_MovementCurrent != Movement.WAIT) {
			m_MovementCurrent = Movement.WAIT;
			m_WaitStart = Time.time;
		} else if (Time.time > m_WaitStart + waitTime) {
			this.NextStep();
		}
	}

	void Stay () {
		float waitTime = m_AWait;

		// Turns around every m_AWait seconds; with m_AWait 0 it turns on every step where time has
		// advanced.
		if (Time.time > m_WaitStart + waitTime) {
			this.Flip();
			m_WaitStart = Time.time;
		}
	}

    /// <summary>
    /// Puts the guard to sleep: detection is neutralized, the sleeping particles start and the
    /// eating sound gives way to the sleeping sound.
    /// </summary>
    protected void Sleep()
    {
		Debug.Log ("SLEEP CALLED");
        m_Animator.SetTrigger("Sleep");

        // Neutralize guard detection
        GuardDetection guardDetection = transform.parent.GetComponentInChildren<GuardDetection>();
        if (guardDetection)
        {
            guardDetection.Neutralize();
        }
        else
        {
            Debug.LogError("[GuardControl] Can't neutralize guard detection");
        }

        // Create z
        m_SleepingEffect.enableEmission = true;

        // Sound
        Singleton<SoundManager>.Instance.Stop("Sound_Guard_Eating");
        Singleton<SoundManager>.Instance.Play("Sound_Guard_Sleeping");

    }

    /// <summary>
    /// NEUTRALIZED has an empty branch in FixedUpdate and is spared the STAY override, so the guard
    /// takes no further movement decisions.
    /// </summary>
    public void Neutralize()
    {
        // Play the neutralize animation
        m_Animator.SetTrigger("Neutralize");
        // Change the AI state
        m_MovementCurrent = Movement.NEUTRALIZED;

	}

    /// <summary>
    /// Both switches go through the GuardDetection found under the parent and only log an error
    /// when there is none.
    /// </summary>
    public void Activate()
    {
        // Guard detection activation
        GuardDetection guardDetection = transform.parent.GetComponentInChildren<GuardDetection>();
        if (guardDetection)
        {
            guardDetection.Activate();
        }
        else
        {
            Debug.LogError("[GuardControl] Can't activate guard detection");
        }


    }

    public void Deactivate()
    {
        // Guard detection deactivation
        GuardDetection guardDetection = transform.parent.GetComponentInChildren<GuardDetection>();
        if (guardDetection)
        {
            guardDetection.Deactivate();
        }
        else
        {
            Debug.LogError("[GuardControl] Can't deactivate guard detection");
        }


    }

    public void PickUpDonut()
    {
        // A donut is ignored once a detection is under way.
        if (Singleton<GameManager>.Instance.IsCharacterDetected())
        {
            return;
        }

        Neutralize();

        Singleton<SoundManager>.Instance.Play("Sound_Guard_Eating");
    }

    public void OnCollision(Collision2D other)
    {
        Debug.Log("On Collision");
    }

    public void OnDetected(Vector3 target)
    {
        m_MovementCurrent = Movement.WALK_AND_ARREST;
        
        Singleton<SoundManager>.Instance.Play("Sound_Detected_By_Guard");

        // The arrest target stops 2 units short along the line to the detected point. A guard at
        // (0,0) seeing (5,0) heads for (3,0). A point 1.5 away gives max(0, -0.5) = 0, so the
        // target is the guard's own spot and it arrives at once.
        m_Target =  (Vector2) this.transform.position 
            + ((Vector2) (target - this.transform.position)).normalized * Mathf.Max(0,Vector2.Distance((Vector2) target, (Vector2) this.transform.position) - 2);
        
        m_ExclamationPoint.Show();

        // The shortened target, not the detected point, is what LoseByGuard receives.
        Singleton<GameManager>.Instance.LoseByGuard(m_Target);
    }
}
