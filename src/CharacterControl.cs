/*
 * Controls a character through a movement state machine that a caller advances by calling
 * UpdateMovement repeatedly. m_MovementCurrent picks the behaviour (walk, bounce, fall and so on),
 * and m_MovementNext queues the state that StopMoving switches to when a walk ends. Motion is
 * written to the rigidbody on the parent object. During a bounce, the parent's position instead
 * follows a child "ExternalAnimator" animation until the clip ends, then physics returns through a
 * fall. Start must find an Animator here and the ExternalAnimator child on the parent.
 */
using UnityEngine;
using Common;
using TexturePacker_Loader;

[RequireComponent(typeof(Character))]
public class CharacterControl : BaseClass
{
    public enum Movement
    {
        IDLE,
        FALL,
        WALK,
        WALK_TO_OTHER_MOVEMENT,
        WALK_UNTIL_COLLISION,
        PREPARE_BOUNCE,
        BOUNCE,
        BREAK_WALL,
        CRACK_PANEL_BOARD,
        FORCE_OPEN_SAFER,
        SET_TRAMPOLINE,
        CLIMB_STAIRS,
        GET_IN_HELICOPTER,
        IN_HELICOPTER,
        IN_LIFT,
        LANDING,
        STAIRS_IN,
        STAIRS_OUT
    }

    protected Movement m_MovementCurrent;
    /// <summary>
    /// Queued follow-up movement: StopMoving promotes it to m_MovementCurrent and resets it to
    /// IDLE, for example PREPARE_BOUNCE after a walk to a trampoline.
    /// </summary>
    protected Movement m_MovementNext;

    protected bool m_IsMoving;

    protected Vector2 m_Target;
    protected Vector3 m_PositionPrevious;
    protected Vector2 m_Position;

    protected float m_MaxSpeed = 2.5f;

    protected bool m_FacingRight;

    protected Animator m_Animator;

    public bool m_IsAnimable;

    protected float m_ZDefault;

    protected Movement m_PreviousState;

    public Texture m_NormalMapFlipped;

    protected bool m_OrderedWhileBouncing;

    protected Animation m_ExternalAnimations; //This animator moves with the sprite 

    protected Character m_Character;

    /// <summary>
    /// Compared with m_Target in ResumeMovement to tell whether a new destination was given during
    /// an interaction.
    /// </summary>
    protected Vector2 m_LastInteractionPosition = Vector2.zero;

    protected bool m_BounceToTheRight;

    #region MonoBehaviour Callback

    private void Start()
    {
        m_Animator = GetComponent<Animator>();
        if (!m_Animator)
        {
            Debug.LogError("[CharacterControl] An animator is needed on this game object");
        }

        
        // Throws if the parent has no child named ExternalAnimator, so that child is a setup
        // requirement.
        m_ExternalAnimations = transform.parent.FindChild("ExternalAnimator").animation;

        m_MovementCurrent = Movement.IDLE;
        m_MovementNext = Movement.IDLE;
        m_FacingRight = true;
        m_Character = transform.GetComponent<Character>();
        if (m_Character) {
            // The Character component's speed replaces the 2.5 default when present.
            m_MaxSpeed = m_Character.GetMaxSpeed();
        }
        
    }

    #endregion

    #region Public Methods
    public virtual void UpdateMovement() {
        if (m_MovementCurrent == Movement.WALK_UNTIL_COLLISION) {
            Move();
        } else if (m_MovementCurrent == Movement.WALK_TO_OTHER_MOVEMENT) {
            Move();
            // Move calls StopMoving on arrival, which promotes the queued PREPARE_BOUNCE, so this
            // check is true only in the same call in which the walk ends.
            if (HasReachedTarget() && m_MovementCurrent == Movement.PREPARE_BOUNCE) {
                StartToBounce();
            }
        } else if (m_MovementCurrent == Movement.BOUNCE) {
            Bounce();
        } else if (m_MovementCurrent == Movement.FALL) {
            Vector2 velocity = transform.parent.rigidbody2D.velocity;
            // Landing is detected only when vertical velocity is exactly zero.
            if (velocity.y == 0.0F) {
                m_Animator.SetBool("Fall", false);
                Singleton<SoundManager>.Instance.Play("Sound_Landing");
                m_MovementCurrent = Movement.IDLE;
                m_Animator.SetFloat("Speed", 0.0F);
            } else {
                m_Animator.SetBool("Fall", true);
            }
        } else {
            if (m_MovementCurrent != Movement.FALL) {
                Vector2 velocity = transform.parent.rigidbody2D.velocity;
                // Any state other than the ones above turns into FALL once the body drops faster
                // than 1 unit per second, and horizontal speed is cleared so it falls straight
                // down.
                if (velocity.y < -1.0F) {
                    m_Animator.SetBool("Fall", true);
                    if (m_PreviousState != Movement.FALL) {
                        m_PreviousState = m_MovementCurrent;
                    }
                    m_MovementCurrent = Movement.FALL;
                    transform.parent.rigidbody2D.velocity = new Vector2(0.0F, transform.parent.rigidbody2D.velocity.y);
                    return;
                }
            }

            if (m_MovementCurrent == Movement.WALK) {
                Move();
            }
        }


    }

    /// <summary>
    /// Stops a walk only when the first contact point lies ahead of the character. Facing right
    /// (1,0) with contact 0.4 to the right gives dot 0.4 &gt; 0, so the walk stops; a contact
    /// behind gives a negative dot and is ignored.
    /// </summary>
    public void OnCollision(Collision2D other) {
        if (m_MovementCurrent == Movement.WALK || m_MovementCurrent == Movement.WALK_UNTIL_COLLISION) {
            Vector2 facing = new Vector2(1.0f, 0.0f);
            if (!m_FacingRight) {
                facing *= -1.0f;
            }

            // Need to calculate the dot product between the normal of the contact point and and the vector representing the facing.
            if (Vector2.Dot(other.contacts[0].point - (Vector2)transform.position, facing) > 0.0f) {

                StopMoving();
            }
        }
    }

    public void OnDoubleClick(Vector2 click) {
        MoveTo(click);
    }

    /// <summary>
    /// Only the x of target matters for walking, since Move and HasReachedTarget compare x alone.
    /// </summary>
    protected void MoveTo(Vector2 target) {
        // A bounce keeps its state; the new target is stored and used once the bounce ends. A new
        // walk drops the movement queued for the previous target.
        if (m_MovementCurrent != Movement.BOUNCE) {
            m_MovementCurrent = Movement.WALK;
            m_MovementNext = Movement.IDLE;
        }
        m_Target = target;
    }


    /// <summary>
    /// Sets the horizontal speed to full m_MaxSpeed toward the target and keeps the current
    /// vertical velocity, so gravity still acts while walking.
    /// </summary>
    protected virtual void Move() {
        
        Vector2 velocity = transform.parent.rigidbody2D.velocity;

        m_Position = transform.position;

        if (m_Target.x > m_Position.x) {
            if (!m_FacingRight) {
                Flip();
            }
            
            transform.parent.rigidbody2D.velocity = new Vector2(m_MaxSpeed, velocity.y);
        } else {
            if (m_FacingRight) {
                Flip();
            }
            transform.parent.rigidbody2D.velocity = new Vector2(-m_MaxSpeed, velocity.y);
        }

        m_Animator.SetFloat("Speed", 1.0F);

        if (HasReachedTarget()) {
            Debug.Log("Has reached target");
            StopMoving();  
        }
    }

    /// <summary>
    /// Reached within 0.3 units on x: at 4.8 with target 5.0 the gap is 0.2, so it counts.
    /// </summary>
    protected bool HasReachedTarget() {
        return Mathf.Abs(m_Position.x - m_Target.x) < 0.3f;
    }

    /// <summary>
    /// Records the bounce point as the interaction position too, so ResumeMovement can later see
    /// whether the player picked another target.
    /// </summary>
    public void PrepareToBounce(Vector2 bounceStartingPosition, bool bounceToTheRight) {
        m_MovementCurrent = Movement.WALK_TO_OTHER_MOVEMENT;
        m_MovementNext = Movement.PREPARE_BOUNCE;
        m_Target = bounceStartingPosition;
        m_LastInteractionPosition = bounceStartingPosition;
        m_BounceToTheRight = bounceToTheRight;
    }

    protected void StartToBounce() {
        // !(a ^ b) is true when both are equal, so the character flips when m_BounceToTheRight
        // equals its current facing; facing right with a right bounce ends facing left.
        if (!(m_BounceToTheRight ^ m_FacingRight)) {
            Flip();
        }
        m_Animator.SetBool("Jump", true);
    }

    /// <summary>
    /// Saves the start position that Bounce offsets from, and makes the body kinematic so physics
    /// does not fight the animated position.
    /// </summary>
    public void PlayBounceAnimation() {
        Debug.Log("Playing Bounce animation");
        
        m_MovementCurrent = Movement.BOUNCE;
        m_PositionPrevious = transform.parent.transform.position;
        m_ExternalAnimations.Play("Thief_Bounce");
        transform.parent.rigidbody2D.isKinematic = true;
        Singleton<SoundManager>.Instance.Play("Sound_Trampoline");
        m_Animator.SetBool("Jump", false);
    }


    public bool Bounce() {
        if (m_ExternalAnimations.IsPlaying("Thief_Bounce")) {
            int negat = 1;
            
            if (!m_FacingRight) {
                negat = -1;
            }
            

            Vector3 localPos = m_ExternalAnimations.transform.localPosition;
            // The clip's x offset is mirrored when facing left, so one clip serves both
            // directions.
            Vector3 newPos = new Vector3(localPos.x * negat, localPos.y, 0.0F);


            transform.parent.transform.position = m_PositionPrevious + newPos;

            // Falling pose shows between 50% and 85% of the clip; with a 2 s clip that is from 1.0
            // s to 1.7 s.
            if (m_ExternalAnimations ["Thief_Bounce"].time > 
			    m_ExternalAnimations ["Thief_Bounce"].length * 0.5f &&
			    m_ExternalAnimations ["Thief_Bounce"].time <
			    m_ExternalAnimations ["Thief_Bounce"].length * 0.85f) {
                m_Animator.SetBool("Fall", true);
            }

            
            return true;
        } else {
            // Clip finished: the animator child is reset for the next bounce, physics is restored,
            // and the state becomes FALL so the landing is handled by the FALL branch of
            // UpdateMovement.
            m_ExternalAnimations.Rewind("Thief_Bounce");
            m_ExternalAnimations.transform.localPosition = new Vector2(0.0F, 0.0F);
            transform.parent.rigidbody2D.isKinematic = false;
            Singleton<GameManager>.Instance.UnLockFastForward();
            m_PreviousState = Movement.IDLE;
            m_MovementCurrent = Movement.FALL;
            Debug.Log("Starting fall");
		
		
            return false;
        }
    }

    public void StopMoving() {
        Debug.Log("Stopping Movement");
        if (m_MovementNext != Movement.IDLE) {
            m_MovementCurrent = m_MovementNext;
            m_MovementNext = Movement.IDLE;
        } else {
            m_MovementCurrent = Movement.IDLE;
        }

        transform.parent.rigidbody2D.velocity = new Vector2(0.0F, transform.parent.rigidbody2D.velocity.y);
        
        if (m_Animator) {
            m_Animator.SetFloat("Speed", 0.0F);
        }
    }

    /// <summary>
    /// Mirrors by negating localScale.x and copies that value to the material's _ScaleX when the
    /// shader has it.
    /// </summary>
    protected void Flip() {
        m_FacingRight = ! m_FacingRight;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;

        // The second animation is using a _scalex parameter in the renderer material.
        if (renderer.material.HasProperty("_ScaleX")) {
            renderer.material.SetFloat("_ScaleX", theScale.x);
        }

    }

    public bool IsWaitingForOrder() {
        return m_MovementCurrent == Movement.IDLE;
    }


    public Movement GetCurrentMovement() {
        return m_MovementCurrent;
    }

    public void SetCurrentMovement( Movement movement ) {
        m_MovementCurrent = movement;
    }

    public void SetNextMovement( Movement nextMovement ) {
        m_MovementNext = nextMovement;
    }

    public void GetInHelicopter( GameObject heli ) {
        // Saves the original depth so GetOutHelicopter can put the character back on it.
        m_ZDefault = transform.parent.position.z;
        transform.parent.position = new Vector3(transform.parent.position.x, transform.parent.position.y, -11.0F);
        Debug.Log("Z Default : " + m_ZDefault);
        m_MovementCurrent = Movement.IN_HELICOPTER;
    }

    public void ReadyToFall() {
        m_MovementCurrent = Movement.FALL;
    }

    public void GetOutHelicopter( Vector2 target ) {
        Debug.Log("Get Out Heli");
        transform.parent.position = new Vector3(target.x, target.y, m_ZDefault);
        m_MovementCurrent = Movement.FALL;
    }

    public bool InHelicopter() {
        return m_MovementCurrent == Movement.IN_HELICOPTER;
    }

    public void TranslateTo( Vector2 target ) {
        transform.parent.position = target;
    }

    public bool IsVisible() {
        if ( m_MovementCurrent == Movement.IN_LIFT ) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// A target changed during the interaction (through MoveTo while bouncing) differs from
    /// m_LastInteractionPosition, so walking resumes; otherwise the character stays idle.
    /// </summary>
    public virtual void ResumeMovement() {
        Debug.Log("Resuming Movement to " + m_PreviousState);
        if (m_Target != m_LastInteractionPosition) {
            m_MovementCurrent = Movement.WALK;
        } else {
            m_MovementCurrent = Movement.IDLE;
        }
    }

    public virtual void SetIdle() {
        // Ignored unless falling or landing; the IDLE set here may be replaced at once by
        // ResumeMovement.
        if (m_MovementCurrent == Movement.FALL || m_MovementCurrent == Movement.LANDING) {
            m_MovementCurrent = Movement.IDLE;
            m_Animator.SetFloat("Speed", 0.0F);
            ResumeMovement();
        }
    }

    public void SetLastInteractionPosition(Vector2 target) {
        m_LastInteractionPosition = target;
    }
    #endregion
}
