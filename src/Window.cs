/*
 * A window with three ways through, chosen by character type. A Chacker with the cat paw or a
 * Thief with the lock-picking hook walks up, holds for m_TimerMax seconds, and leaves it opened
 * and inactive. After that, characters entering its trigger open it and leaving closes it. An
 * Engineer with dynamite blows it up on the spot after 0.7 seconds. That raises the alarm, marks
 * it broken and plays smoke, while FixedUpdate fades the window out over half a second. Guards and
 * repairers open it whenever they pass, whether or not it is active. Counters of characters and
 * guards inside keep it open until all have left. SetOpen is the one path that changes the open
 * state and keeps the DoorLight in step.
 */
using UnityEngine;
using CommandElements;
using System.Runtime.Serialization.Formatters.Binary;

public class Window : InteractiveObject
{
    // Protected members
    protected bool m_IsOpen;
    protected bool m_IsBroken;
    /// <summary>
    /// The number of characters inside the trigger; when it and m_CloseGuardsCount are both zero,
    /// the window closes.
    /// </summary>
    protected uint m_CloseCharactersCount;
    /// <summary>
    /// The number of guards and repairers inside the trigger, counted together.
    /// </summary>
    protected uint m_CloseGuardsCount;

    protected ParticleSystem m_SmokeEmitter;

    protected DoorLight m_DoorLight;

    // Private members
    private void Awake()
    {
        m_CloseCharactersCount = 0;
        m_CloseGuardsCount = 0;

        // The closed look is applied without the closing sound, matching the default m_IsOpen of
        // false.
        CloseMute();

        // The DoorLight must be found before SetActive below, which calls into it.
        m_DoorLight = transform.parent.GetComponentInChildren<DoorLight>();
        if (!m_DoorLight)
        {
            Debug.LogError("[DoorOptical] Can't find the DoorLight");
        }

        // The inherited m_IsActive is pushed to the door light so both agree from the start.
        SetActive(m_IsActive);

        // The explosion smoke is a sibling named "Smoke".
        m_SmokeEmitter = transform.parent.FindChild("Smoke").particleSystem;
    }

    protected override bool IsCompatible(Character character)
    {
        Debug.Log("Is Compatible : " + ((character as Thief) || (character as Engineer) || (character as Chacker)));
        // Each `as` gives null for another type, and Unity's bool conversion turns null into
        // false, so only a Thief, an Engineer or a Chacker passes.
        return (character as Thief) || (character as Engineer) || (character as Chacker);
    }

    /// <summary>
    /// Each type needs its own tool: the hook for the Thief, dynamite for the Engineer and the cat
    /// paw for the Chacker. Any other character gets false.
    /// </summary>
    protected override bool HasNeededTools(Character character)
    {
        if (character as Thief)
        {
            return GameManager.Instance.HasNeededItem(Core.Instance.GetItem(Core.ItemType.LOCK_PICKING_HOOK));
        }
        else if (character as Engineer)
        {
            return GameManager.Instance.HasNeededItem(Core.Instance.GetItem(Core.ItemType.DYNAMITE));
        }
        else if (character as Chacker)
        {
            return GameManager.Instance.HasNeededItem(Core.Instance.GetItem(Core.ItemType.CAT_PAW));
        }
        Debug.Log("NO NEEDED TOOL");
        return false;
    }

    public override Material GetActionIcon(Character character)
    {
        if (character as Thief)
        {
            return Core.Instance.GetItem(Core.ItemType.LOCK_PICKING_HOOK).Icon;
        }
        else if (character as Engineer)
        {
            return Core.Instance.GetItem(Core.ItemType.DYNAMITE).Icon;
        }
        else if (character as Chacker)
        {
            return Core.Instance.GetActionIcon(Core.ActionType.PIERCING);
        }
        return null;
    }

    public override void UpdateActionIcon(Character character)
    {
        if (character as Thief)
        {
            SetActionIcon(Core.Instance.GetItem(Core.ItemType.LOCK_PICKING_HOOK).Icon);
        }
        else if (character as Engineer)
        {
            SetActionIcon(Core.Instance.GetItem(Core.ItemType.DYNAMITE).Icon);
        }
        else if (character as Chacker)
        {
            SetActionIcon(Core.Instance.GetActionIcon(Core.ActionType.PIERCING));
        }
    }

    /// <summary>
    /// Each call acts for one character type. On the first call the order is issued and the timer
    /// reset. Later calls in BREAK_WALL advance the timer, and finishing returns false.
    /// </summary>
    public override bool Interact(Character character)
    {
        CharacterControl charControl = GetCharacterControl(character);

        if (character as Chacker)
        {
            if (charControl.IsWaitingForOrder())
            {
                charControl.OnDoubleClick(transform.position);
                charControl.SetCurrentMovement(CharacterControl.Movement.WALK_UNTIL_COLLISION);
                charControl.SetNextMovement(CharacterControl.Movement.BREAK_WALL);
                m_TimerCurrent = 0.0f;
            }
            else if (charControl.GetCurrentMovement() == CharacterControl.Movement.BREAK_WALL)
            {
                if (m_TimerCurrent == 0.0f)
                {
                    character.ShowTimer();
                    character.Trigger("PickDoor");
                    SoundManager.Instance.Play("Sound_Chacker_Opening_Window");
                    // The Chacker's cat paw is used up when the work starts, while the Thief's
                    // hook is used up only when it finishes.
                    GameManager.Instance.UseTool(Core.Instance.GetItem(Core.ItemType.CAT_PAW));
                    HideActionIcon();
                }
                m_TimerCurrent += Time.deltaTime;
                if (m_TimerCurrent < m_TimerMax)
                {
                    character.UpdateTimer(m_TimerCurrent, m_TimerMax);
                }
                else
                {
                    charControl.SetCurrentMovement(CharacterControl.Movement.IDLE);
                    character.Trigger("Done");
                    SoundManager.Instance.Stop("Sound_Chacker_Opening_Window");
                    // Deactivating first means OnTriggerEnterCustom will now open the window for
                    // any passing character.
                    SetActive(false);
                    // The window ends opened; a character already in the trigger keeps it that way
                    // until it leaves.
                    SetOpen(true);
                    return false;
                }
            }
        }
        else if (character as Thief)
        {
            if (charControl.IsWaitingForOrder())
            {
                charControl.OnDoubleClick(transform.position);
                charControl.SetCurrentMovement(CharacterControl.Movement.WALK_UNTIL_COLLISION);
                charControl.SetNextMovement(CharacterControl.Movement.BREAK_WALL);
                m_TimerCurrent = 0.0f;
            }
            else if (charControl.GetCurrentMovement() == CharacterControl.Movement.BREAK_WALL)
            {
                if (m_TimerCurrent == 0.0f)
                {
                    character.ShowTimer();
                    character.Trigger("PickDoor");
                    SoundManager.Instance.Play("Sound_Lockpicking_Loop");
                    HideActionIcon();
                }
                m_TimerCurrent += Time.deltaTime;
                if (m_TimerCurrent < m_TimerMax)
                {
                    character.UpdateTimer(m_TimerCurrent, m_TimerMax);
                }
                else
                {
                    charControl.SetCurrentMovement(CharacterControl.Movement.IDLE);
                    character.Trigger("OpenDoor");
                    SoundManager.Instance.Stop("Sound_Lockpicking_Loop");
                    SoundManager.Instance.Play("Sound_Lockpicking_End");
                    GameManager.Instance.UseTool(Core.Instance.GetItem(Core.ItemType.LOCK_PICKING_HOOK));
                    SetActive(false);
                    SetOpen(true);
                    return false;
                }
            }
        }
        else
        {
            // Any character other than a Chacker or a Thief takes this branch; of the types
            // IsCompatible accepts, that is the Engineer. It throws from where it stands, without
            // walking up.
            if (charControl.IsWaitingForOrder())
            {
                charControl.SetCurrentMovement(CharacterControl.Movement.BREAK_WALL);
                m_TimerCurrent = 0.0f;
            }
            else if (charControl.GetCurrentMovement() == CharacterControl.Movement.BREAK_WALL)
            {
                if (m_TimerCurrent == 0.0f)
                {
                    character.Trigger("ThrowDynamite");
                    character.ShowTimer();
                }
                m_TimerCurrent += Time.deltaTime;
                // The dynamite uses a fixed 0.7 second timer instead of m_TimerMax.
                if (m_TimerCurrent < 0.7f)
                {
                    character.UpdateTimer(m_TimerCurrent, 0.7f);
                }
                else
                {
                    character.Trigger("Done");
                    GameManager.Instance.Alarm("the sound of an explosion");
                    charControl.SetCurrentMovement(CharacterControl.Movement.IDLE);
                    SetActive(false);
                    // Hiding the door light takes away its indicator along with the window.
                    m_DoorLight.Hide();
                    // What is left of it neither opens nor closes again.
                    m_IsBroken = true;
                    GameManager.Instance.UseTool(Core.Instance.GetItem(Core.ItemType.DYNAMITE));
                    SoundManager.Instance.Play("Sound_Explosion");
                    // Play Explosion Effect
                    m_SmokeEmitter.Play();
                    // Resetting here lets FixedUpdate reuse m_TimerCurrent from 0 for the fade
                    // while the smoke plays.
                    m_TimerCurrent = 0.0f;
                    return false;
                }
            }
        }
        return true;
    }

    protected override void OnTriggerEnterCustom(Character character)
    {
        ++m_CloseCharactersCount;
        // Characters open the window only when it is no longer active, that is after a Chacker or
        // Thief unlocked it; while it is active they pass by with no effect.
        if (m_CloseCharactersCount > 0 &&
            !m_IsActive)
        {
            SetOpen(true);
        }
    }
    protected override void OnTriggerEnterGuard(GuardControl guardcontrol)
    {
        // Guards open the window even while it is still active and closed to characters.
        GuardOpenDoor();
    }
    protected override void OnTriggerEnterRepairer(Repairer repairer)
    {
        GuardOpenDoor();
    }
    protected override void OnTriggerExitCustom(Character character)
    {
        // The count is unsigned: an exit without a matching enter would wrap around to
        // uint.MaxValue and the window would never close again. It closes only once no character,
        // guard or repairer is left inside.
        --m_CloseCharactersCount;
        // Closing waits for both counters, so a character leaving while a guard is still inside
        // keeps it open.
        if (m_CloseCharactersCount == 0 && m_CloseGuardsCount == 0)
        {
            SetOpen(false);
        }
    }
    protected override void OnTriggerExitGuard(GuardControl guardcontrol)
    {
        GuardCloseDoor();
    }
    protected override void OnTriggerExitRepairer(Repairer repairer)
    {
        GuardCloseDoor();
    }
    protected void GuardOpenDoor()
    {
        ++m_CloseGuardsCount;
        SetOpen(true);
    }
    protected void GuardCloseDoor()
    {
        // Closing waits until guards, repairers and characters have all left.
        --m_CloseGuardsCount;
        if (m_CloseGuardsCount == 0 && m_CloseCharactersCount == 0)
        {
            SetOpen(false);
        }
    }

    /// <summary>
    /// The texture holds the open and closed looks side by side. Open maps the quad to the right
    /// part (u from 0.51 to 1) and Close maps it to the left part (u from 0 to 0.49). The mesh is
    /// expected to have at least four UVs.
    /// </summary>
    public void Open()
    {

        Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector2[] uvs   = mesh.uv;
        uvs[0] = new Vector2(0.51f, 0.0f);
        uvs[1] = new Vector2(1.0f, 1.0f);
        uvs[2] = new Vector2(1.0f, 0.0f);
        uvs[3] = new Vector2(0.51f, 1.0f);
        mesh.uv = uvs;
        
        SoundManager.Instance.Play("Sound_Door_Opening");
        // Disabling the collider is what lets characters pass through the opened window.
        GetComponent<BoxCollider2D>().enabled = false;
    }

    public void Close()
    {
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector2[] uvs = mesh.uv;
        uvs[0] = new Vector2(0.0f, 0.0f);
        uvs[1] = new Vector2(0.49f, 1.0f);
        uvs[2] = new Vector2(0.49f, 0.0f);
        uvs[3] = new Vector2(0.0f, 1.0f);
        mesh.uv = uvs;
        
        SoundManager.Instance.Play("Sound_Door_Closing");
        // The collider is back on, so the closed window blocks passage again.
        GetComponent<BoxCollider2D>().enabled = true;
    }
    /// <summary>
    /// Same result as Close but without the sound, for setting up the start state.
    /// </summary>
    public void CloseMute()
    {
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector2[] uvs = mesh.uv;
        uvs[0] = new Vector2(0.0f, 0.0f);
        uvs[1] = new Vector2(0.49f, 1.0f);
        uvs[2] = new Vector2(0.49f, 0.0f);
        uvs[3] = new Vector2(0.0f, 1.0f);
        mesh.uv = uvs;
        
        GetComponent<BoxCollider2D>().enabled = true;
    }

    public bool IsOpen
    {
        get { return m_IsOpen; }
        // SetOpen calls Open or Close on a change, so the swap and its sound play once.
        set
        {
            if (value != m_IsOpen)
            {
                SetOpen(value);
            }
        }
    }

    public override bool IsOpaque()
    {
        return false;
    }
    // Virtual methods

    protected override void FixedUpdate()
    {
        UpdateActionIconScale();

        // The fade runs only while the smoke plays, and that only happens after an explosion.
        if (GameManager.Instance.IsRunning() && m_SmokeEmitter.isPlaying)
        {
            float maxTime = 0.5f;

            m_TimerCurrent += Time.deltaTime;
            Color color = renderer.material.color;
            // Alpha falls linearly with elapsed time. Example: 0.25 s of 0.5 gives alpha 0.5, and
            // from 0.5 s on it stays at 0.
            color.a = 1.0f - Mathf.Min(1.0f, (m_TimerCurrent / maxTime));
            renderer.material.color = color;
            // Once faded, the window is hidden and stops blocking; these lines repeat each step
            // while the smoke plays.
            if (m_TimerCurrent > maxTime)
            {
                renderer.enabled = false;
                GetComponent<BoxCollider2D>().enabled = false;
            }
        }
    }
    public override void SetActive(bool state)
    {
        m_IsActive = state;
        // The door light always mirrors the active state, so m_DoorLight must already be set
        // before this is called.
        m_DoorLight.SetActive(state);
    }

    /// <summary>
    /// The single place that changes the open state; it keeps m_IsOpen, the door light and the mesh
    /// in step, and does nothing when the state is unchanged or the window is blown.
    /// </summary>
    protected void SetOpen(bool state)
    {
        if (state != m_IsOpen && !m_IsBroken)
        {
            m_IsOpen = state;
            m_DoorLight.SetOpen(state);
            if (m_IsOpen)
                Open();
            else
                Close();
        }
    }
}
