/*
 * Drives a rideable helicopter as a state machine that advances once per physics step. A character
 * reaches it through Interact and fills a timer, StartEngine waits two seconds, and the parent
 * object climbs to m_MaxHeight. The craft then hovers and flies horizontally toward the m_Target
 * set by Order. Clicking near its centre through Order drops the passenger and sends it 200 units
 * to the right, and the rotor loop sound stops once it passes the camera's right bound. All
 * movement translates transform.parent, while this object's own rotation and x scale carry tilt
 * and facing.
 */
using UnityEngine;
using TexturePacker_Loader;

public class Helicopter : InteractiveObject
{
    #region Variables

    /// <summary>
    /// Parent y at which the climb ends and TAKE_OFF gives way to IDLE.
    /// </summary>
    public float m_MaxHeight;

    /// <summary>
    /// Starts at WAIT, the enum's default value, so IsCancellable is true until boarding completes.
    /// </summary>
    protected HelicopterState m_HelicopterState;
    /// <summary>
    /// Set by StartEngine's first call and cleared by Drop; the IDLE and MOVING branches of
    /// FixedUpdate dereference it, so it must be non-null in those states.
    /// </summary>
    protected Character m_CharacterInHelicopter;
    /// <summary>
    /// Accumulated step time fed to Hover's sine, so the bob keeps its phase across state changes.
    /// </summary>
    protected float m_HoveringTime;

    protected float m_XLimit;

    /// <summary>
    /// Horizontal destination compared against m_Center.x in AdjustPosition; only its x drives
    /// movement.
    /// </summary>
    protected Vector2 m_Target;

    /// <summary>
    /// Sibling named Center under the same parent; its position is the walk-in point, the reference
    /// for Order's distance check and the drop spot.
    /// </summary>
    protected Transform m_Center;

    /// <summary>
    /// Time.time of the first StartEngine call; zero means the engine has not been started.
    /// </summary>
    protected float m_StartEngineTime;
    /// <summary>
    /// Per-step horizontal distance is m_MaxSpeed / 100, so the default 1.0 moves the parent 0.01
    /// units each physics step.
    /// </summary>
    public float m_MaxSpeed = 1.0f;

    /// <summary>
    /// Rest rotation captured in Awake; AdjustRotation tilts relative to it.
    /// </summary>
    protected Quaternion m_DefaultRotation;

    protected enum HelicopterState
    {
        WAIT,
        START_ENGINE,
        TAKE_OFF,
        IDLE,
        MOVING,
        LEAVING
    }
    protected bool m_FacingRight = true; 
    protected bool m_IsVisible = false;
    protected Animator m_Animator;
#endregion

    #region Life Cycle

    private void Awake()
    {
        m_DefaultRotation = transform.localRotation;

        m_Center = transform.parent.FindChild("Center");

        if (!m_Center)
        {
            Debug.LogError("Center not found");
        }
        m_Target = m_Center.position;

        m_Animator = GetComponent<Animator>();

        // Setting the field directly does not touch the animator or collider; the IsVisible setter
        // acts only on a change.
        m_IsVisible = true;
    }

    /// <summary>
    /// Replaces the base FixedUpdate without calling it, so it rescales the action icon itself
    /// before dispatching on state. Inside FixedUpdate, Time.deltaTime returns the fixed step
    /// length, so m_HoveringTime grows by that amount per call.
    /// </summary>
    protected override void FixedUpdate()
    {
        UpdateActionIconScale();
        if (m_HelicopterState == HelicopterState.START_ENGINE)
        {
            // Repeated each step until two seconds have passed since the first call, when
            // StartEngine moves the state to TAKE_OFF.
            StartEngine(m_CharacterInHelicopter);
        }
        else if (m_HelicopterState == HelicopterState.TAKE_OFF)
        {
            Vector3 pos = transform.parent.position;

            if (pos.y < m_MaxHeight)
            {
                // Climbs 0.1 units per physics step; for example, going from y 0 to an m_MaxHeight
                // of 3 takes 30 steps, and the final step may overshoot by up to 0.1.
                transform.parent.Translate(new Vector2(0, 0.1f));
            }
            else
            {
                m_HelicopterState = HelicopterState.IDLE;

                m_CharacterInHelicopter.transform.GetComponent<CharacterControl>().ReadyToFall();
                m_HoveringTime += Time.deltaTime;
                Hover(m_HoveringTime);
            }
        }
        else if (m_HelicopterState == HelicopterState.IDLE)
        {
            // Re-registers every step, so the passenger keeps the HELICOPTER_OUT icon and this
            // object as an interaction target while hovering in place.
            UpdateActionIcon(m_CharacterInHelicopter);
            m_CharacterInHelicopter.AddSurroundingInteractiveObject(this);

            m_HoveringTime += Time.deltaTime;
            Hover(m_HoveringTime);

            // Clears any tilt left from MOVING before AdjustPosition decides whether to move
            // again.
            transform.localRotation = m_DefaultRotation;
            AdjustPosition();
        }
        else if (m_HelicopterState == HelicopterState.MOVING)
        {
            // Remove control when helicopter moves
            m_CharacterInHelicopter.RemoveSurroundingInteractiveObject(this);

            m_HoveringTime += Time.deltaTime;
            Hover(m_HoveringTime);

            // AdjustPosition switches back to IDLE once the centre is within 0.5 units of the
            // target.
            AdjustPosition();
            AdjustRotation();
        }
        else if (m_HelicopterState == HelicopterState.LEAVING)
        {

            m_HoveringTime += Time.deltaTime;
            Hover(m_HoveringTime);

            AdjustRotation();
            AdjustPosition();


            Vector3 helicopterPosition = transform.position;

            // The state stays LEAVING, so Stop is also called on every later step past the bound.
            if (helicopterPosition.x > Singleton<CameraManager>.Instance.GetMaxBound().x)
            {
                
                Singleton<SoundManager>.Instance.Stop("Sound_Boucle_Helicoptere");
                
            }
        }
    }
    #endregion

    // Contact with character
    protected override void OnTriggerStayCustom(Character character)
    {
    }

    /// <summary>
    /// Any character is accepted, so InteractiveObject registers this with every character entering
    /// the trigger while m_IsActive is set.
    /// </summary>
    protected override bool IsCompatible(Character character)
    {
        return true;
    }

    protected override bool HasNeededTools(Character character)
    {
        return true;
    }

    public override void UpdateActionIcon(Character character)
    {

        // Offers getting out only while IDLE or MOVING and getting in otherwise, the same test
        // GetActionIcon uses.
        if (m_HelicopterState == HelicopterState.IDLE || m_HelicopterState == HelicopterState.MOVING)
        {
            SetActionIcon(Core.Instance.GetActionIcon(Core.ActionType.HELICOPTER_OUT));
        }
        else
        {            
            SetActionIcon(Core.Instance.GetActionIcon(Core.ActionType.HELICOPTER_IN));
        }
    }
    public override Material GetActionIcon(Character character)
    {
        if (m_HelicopterState == HelicopterState.IDLE || m_HelicopterState == HelicopterState.MOVING)
        {
            return Core.Instance.GetActionIcon(Core.ActionType.HELICOPTER_OUT);
        }
     
        return Core.Instance.GetActionIcon(Core.ActionType.HELICOPTER_IN);
    }
    /// <summary>
    /// Each call advances one stage. A character waiting for orders is sent walking to the centre
    /// with BREAK_WALL queued, and the timer is reset. While that BREAK_WALL movement lasts, each
    /// call adds Time.deltaTime until m_TimerMax is reached, and then the character boards and the
    /// engine starts. Returns false only on the call that completes boarding.
    /// </summary>
    public override bool Interact(Character character)
    {
        CharacterControl characterControl = GetCharacterControl(character);
        if (characterControl.IsWaitingForOrder())
        {
            characterControl.OnDoubleClick(m_Center.position);
            characterControl.SetLastInteractionPosition(transform.position);
            characterControl.SetCurrentMovement(CharacterControl.Movement.WALK_UNTIL_COLLISION);
            characterControl.SetNextMovement(CharacterControl.Movement.BREAK_WALL);
            m_TimerCurrent = 0;
        }
        else if (characterControl.GetCurrentMovement() == CharacterControl.Movement.BREAK_WALL)
        {
            // A zero timer marks the first call of this phase, when the timer display is shown and
            // the icon hidden.
            if (m_TimerCurrent == 0.0f)
            {
                Debug.Log("Timer 0");
                character.ShowTimer();
                HideActionIcon();
            }
            m_TimerCurrent += Time.deltaTime;

            if (m_TimerCurrent < m_TimerMax)
            {
                // For example, with an m_TimerMax of 2 and 0.02 s frames, about 100 calls are
                // needed before boarding.
                character.UpdateTimer(m_TimerCurrent, m_TimerMax);
            }
            else
            {
                characterControl.GetInHelicopter(transform.parent.gameObject);
                StartEngine(character);
                return false;
            }
        }
        return true;
    }
    
    /// <summary>
    /// Moves the parent one step toward m_Target along x and picks the state. With the centre at x
    /// 5 and the target at 3, the difference is 2, above the 0.5 dead zone, so the craft faces left
    /// and moves by -m_MaxSpeed/100. At x 3.4 it counts as arrived and becomes IDLE. LEAVING is
    /// never overwritten, so a departing craft keeps flying.
    /// </summary>
    protected void AdjustPosition()
    {
        float positionDifference = (m_Center.position.x - m_Target.x);

        if (Mathf.Abs(positionDifference) > 0.5f)
        {

            if (m_HelicopterState != HelicopterState.LEAVING)
            {
                m_HelicopterState = HelicopterState.MOVING;
            }
            if (positionDifference > 0)
            {
                if (m_FacingRight)
                {
                    Flip();
                }
                transform.parent.Translate(new Vector3(-m_MaxSpeed / 100.0f, 0, 0));
            }
            else
            {
                if (!m_FacingRight)
                {
                    Flip();
                }
                transform.parent.Translate(new Vector3(m_MaxSpeed / 100.0f, 0, 0));
            }
        }
        else
        {
            if (m_HelicopterState != HelicopterState.LEAVING)
            {
                m_HelicopterState = HelicopterState.IDLE;
            }
        }
    }
    /// <summary>
    /// Resets to the rest rotation and then tilts 10 degrees about z, positive when facing left and
    /// negative when facing right; resetting first keeps the tilt from accumulating over steps.
    /// </summary>
    protected void AdjustRotation()
    {
        transform.rotation = m_DefaultRotation;
        if (!m_FacingRight)
        {
            transform.Rotate(0, 0, 10);
        }
        else
        {
            transform.Rotate(0, 0, -10);
        }
    }


    /// <summary>
    /// The first call, with a zero start time, records the time, enters START_ENGINE, plays the
    /// take-off sound, fires the animator trigger and stores the passenger. Later calls, made by
    /// FixedUpdate, call TakeOff once more than two seconds have passed.
    /// </summary>
    protected void StartEngine(Character character)
    {
        if (m_StartEngineTime == 0.0f)
        {
            m_StartEngineTime = Time.time;
            Debug.Log("StartEngine Function");

            m_HelicopterState = HelicopterState.START_ENGINE;

            Singleton<SoundManager>.Instance.Play("Sound_Decollage_Helico");
            m_Animator.SetTrigger("Start_Engine");

            m_CharacterInHelicopter = character;
        }
        else if (m_StartEngineTime + 2 < Time.time)
        {
            TakeOff(0);
        }
    }

    /// <summary>
    /// Switching to TAKE_OFF ends the START_ENGINE polling and starts the looping rotor sound that
    /// the LEAVING branch later stops.
    /// </summary>
    protected void TakeOff(int a)
    {
        Debug.Log("TakeOff Function");

        m_HelicopterState = HelicopterState.TAKE_OFF;

        Singleton<SoundManager>.Instance.Play("Sound_Boucle_Helicoptere");
    }

    protected void Leave()
    {
        Debug.Log("Leaving");
        m_HelicopterState = HelicopterState.LEAVING;
        // Aims 200 units right of the current position; AdjustPosition keeps moving toward it
        // without leaving LEAVING.
        m_Target = new Vector3(transform.position.x + 200, transform.position.y, transform.position.z);
    }

    /// <summary>
    /// Must precede Leave in Order: it nulls the passenger and resets m_Target to the parent
    /// position. Leave then replaces both state and target, so the IDLE and MOVING branches, which
    /// dereference the passenger, do not run again.
    /// </summary>
    protected void Drop()
    {
        Debug.Log("Dropping");

        CharacterControl characterControl;
        characterControl = GetCharacterControl(m_CharacterInHelicopter);

        if (characterControl)
        {
            characterControl.GetOutHelicopter(m_Center.position);
        }
        else
        {
            Debug.LogError("No ControlCharacter attached");
        }

        m_CharacterInHelicopter = null;
        m_Target = transform.parent.position;
    }

    /// <summary>
    /// Adds sin(time)/100 to the parent's height each step, so the per-step offset swings between
    /// +0.01 and -0.01 and the craft bobs around its reached height.
    /// </summary>
    protected void Hover(float time)
    {
        transform.parent.Translate(new Vector3(0, Mathf.Sin(time) / 100, 0));
    }
    /// <summary>
    /// Accepted only in IDLE or MOVING. A contact within 2 units of the centre counts as clicking
    /// the helicopter itself, so the passenger is dropped and the craft leaves; any other contact
    /// becomes the new horizontal target.
    /// </summary>
    public void Order(Vector2 contact)
    {
        if (m_HelicopterState == HelicopterState.IDLE || m_HelicopterState == HelicopterState.MOVING)
        {
            if (Vector2.Distance(m_Center.position, contact) < 2.0f)
            {
                Debug.Log("Clicked on icon");
                Drop();
                Leave();
            }
            else
            {
                Debug.Log("Ordered target");
                m_Target = contact;
            }
        }
    }

    public Character GetCharacterInside()
    {
        return m_CharacterInHelicopter;
    }

    /// <summary>
    /// Mirrors the sprite by negating the x scale after zeroing the rotation's z component.
    /// AdjustRotation runs before m_FacingRight is toggled, so it applies the previous facing's
    /// tilt, and the next AdjustRotation call applies the new one.
    /// </summary>
    protected void Flip()
    {
        Quaternion quat = transform.localRotation;
        quat.z = 0;
        transform.localRotation = quat;

        Vector3 scale = transform.localScale;
        scale.x = scale.x * -1;
        transform.localScale = scale;

        AdjustRotation();
        m_FacingRight = !m_FacingRight;
    }

    /// <summary>
    /// Cancellable only before boarding completes; once the engine starts, no state leads back to
    /// WAIT.
    /// </summary>
    public override bool IsCancellable()
    {
        return m_HelicopterState == HelicopterState.WAIT;
    }

    /// <summary>
    /// Only a real change reaches the animator's Hide flag and the collider, so a hidden helicopter
    /// stops receiving trigger contacts.
    /// </summary>
    public bool IsVisible
    {
        get { return m_IsVisible; }
        set
        {

            if (m_IsVisible != value)
            {
                m_IsVisible = value;
                if (m_IsVisible)
                {
                    m_Animator.SetBool("Hide", false);
                    collider2D.enabled = true;
                }
                else
                {
                    m_Animator.SetBool("Hide", true);
                    collider2D.enabled = false;
                }
            }
        }
    }

}
