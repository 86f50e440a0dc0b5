/*
 * Drives a climbing-capable character by extending CharacterControl's per-call movement state
 * machine. When m_Climbing is set, Move diverts to Climb, which pushes the parent rigidbody
 * straight up or down between two height limits instead of walking. StartClimbing must run before
 * StopClimbing, because it saves the gravity scale that StopClimbing restores and turns gravity
 * off so the body holds its height. Outside a climb, walking, bouncing and falling follow the base
 * class.
 */
using UnityEngine;
using Common;

public class ChackerControl : CharacterControl {

    public float m_MaxSpeedClimbing = 1.5f;


    /// <summary>
    /// Read by Move, HasReachedTarget, StopMoving and the fall check in UpdateMovement, so it
    /// switches all four between vertical and horizontal handling.
    /// </summary>
    public bool m_Climbing;
    protected bool m_ClimbingRight;
    protected float m_DefaultGravityScale;
    /// <summary>
    /// Vertical range, in world units, that Climb keeps the character inside; set only through
    /// SetClimbingLimits.
    /// </summary>
    protected float m_HeightClimbingMin;
    protected float m_HeightClimbingMax;

    public override void UpdateMovement() {
        if (m_MovementCurrent == Movement.WALK_UNTIL_COLLISION) {
            Move();
        } else if (m_MovementCurrent == Movement.WALK_TO_OTHER_MOVEMENT) {
            Move();
            if (HasReachedTarget() && m_MovementCurrent == Movement.PREPARE_BOUNCE) {
                StartToBounce();
            }
        } else if (m_MovementCurrent == Movement.BOUNCE) {
            Bounce();
        } else if (m_MovementCurrent == Movement.FALL) {
            Vector2 velocity = transform.parent.rigidbody2D.velocity;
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
                // Climbing is excluded because a downward climb sets y velocity to
                // -m_MaxSpeedClimbing (-1.5 by default), which is below -1 and would otherwise be
                // taken for a fall.
                if (velocity.y < -1.0F && m_Climbing == false) {
                    m_Animator.SetBool("Fall", true);
                    // The state before the first fall frame is kept, so a later fall does not
                    // overwrite it with FALL.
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

    protected void Climb() {
        // Keeps the sprite facing the side given to StartClimbing, even if Move flipped it while
        // walking toward the climb.
        if (m_FacingRight != m_ClimbingRight) {
            Flip();
        }

        m_Position = transform.position;
        // Target above means climb up to m_HeightClimbingMax; anything else means climb down to
        // m_HeightClimbingMin, stopping at whichever limit comes first.
        if (m_Target.y > m_Position.y) {
            if (m_Position.y < m_HeightClimbingMax) {
                transform.parent.rigidbody2D.velocity = new Vector2(0.0F, m_MaxSpeedClimbing);
                m_Animator.SetFloat("Speed", 1.0F);
            } else {
                StopMoving();
            }

        } else {

            if (m_Position.y > m_HeightClimbingMin) {
                transform.parent.rigidbody2D.velocity = new Vector2(0.0F, -m_MaxSpeedClimbing);
                m_Animator.SetFloat("Speed", 1.0F);
            } else {
                StopMoving();
            }
        }

        if (HasReachedTarget()) {
            StopMoving();
        }    
    }

    /// <summary>
    /// These new, non-virtual versions of HasReachedTarget and StopMoving hide the base ones, so
    /// base methods that call them (OnCollision, the base Move) still get the base behaviour. While
    /// climbing, only the y distance counts: at y 2.8 with target 3.0 the gap is 0.2, under 0.3, so
    /// the target counts as reached.
    /// </summary>
    protected bool HasReachedTarget() {
        if (m_Climbing) {
            return (Mathf.Abs(m_Position.y - m_Target.y) < 0.3);
        }
        return (Mathf.Abs(m_Position.x - m_Target.x) < 0.3);
    }

    protected void StopMoving() {
        
        if (m_Animator) {
            m_Animator.SetFloat("Speed", 0.0F);
        }

        // A queued m_MovementNext takes over once; otherwise the character goes idle.
        if (m_MovementNext != Movement.IDLE) {
            m_MovementCurrent = m_MovementNext;
            m_MovementNext = Movement.IDLE;
        } else {
            m_MovementCurrent = Movement.IDLE;
        }

        // Gravity is zero during a climb, so the vertical velocity has to be cleared too or the
        // body would keep sliding at climbing speed.
        if (m_Climbing) {
            transform.parent.rigidbody2D.velocity = new Vector2(0.0F, 0.0F);
        } else {
            transform.parent.rigidbody2D.velocity = new Vector2(0.0F, transform.parent.rigidbody2D.velocity.y);
        }
    }


    public bool IsClimbing() {
        return m_Climbing;
    }

    #region Protected Methods

    protected override void Move() {

        if (m_Climbing) {
            Climb();
            return;
        }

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
            StopMoving();
        }
    }
    #endregion


    /// <summary>
    /// Snaps the parent onto target, then saves and zeroes the gravity scale; calling it twice
    /// without StopClimbing would save the zero and lose the earlier value.
    /// </summary>
    public void StartClimbing(bool facingRight, Vector2 target, float min, float max) {
        m_Climbing = true;
        m_ClimbingRight = facingRight;
        if (m_FacingRight != facingRight) {
            Flip();
        }
        transform.parent.position = target;
        m_DefaultGravityScale = transform.parent.rigidbody2D.gravityScale;
        transform.parent.rigidbody2D.gravityScale = 0.0f;
        
        SetClimbingLimits(min, max);
        
        m_Animator.SetTrigger("StartClimbing");
    }

    /// <summary>
    /// Moves the parent to target, restores the saved gravity scale and goes idle; the value
    /// restored is whatever the last StartClimbing saved.
    /// </summary>
    public void StopClimbing(Vector2 target) {
        Debug.Log("Stop Climbing");
        transform.parent.position = target;
        m_Climbing = false;
        transform.parent.rigidbody2D.gravityScale = m_DefaultGravityScale;
        SetCurrentMovement(Movement.IDLE);
        m_Animator.SetTrigger("StopClimbing");
    }

    protected void SetClimbingLimits(float min, float max) {
        m_HeightClimbingMin = min;
        m_HeightClimbingMax = max;
    }

    /// <summary>
    /// Sneaking changes only the animator flag; speed and movement state are untouched.
    /// </summary>
    public void StartSneaking() {
        Debug.Log("Start Sneakin");
        m_Animator.SetBool("Sneaking", true);
    }

    public void StopSneaking() {
        Debug.Log("Stop Sneakin");
        m_Animator.SetBool("Sneaking", false);
    }

}
