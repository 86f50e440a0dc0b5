/*
 * Base for objects that characters can use. It turns 2D trigger contacts into registrations on the
 * Character and into hooks for guards and repairers, and it manages an action icon that derived
 * classes fill. Start looks up the optional GlowEffect child and the ActionIcon child of the
 * parent, hides the icon, applies the on/off material and shows the glow. Derived classes decide
 * compatibility, tools, icon and interaction, and the shared timer fields support timed
 * interactions that CancelInteraction resets.
 */
using UnityEngine;
using TexturePacker_Loader;

public abstract class InteractiveObject : BaseClass
{
    #region Variables
    /// <summary>
    /// Icon size as a fraction of screen height at zoom 0 and 1; UpdateActionIconScale interpolates
    /// between them.
    /// </summary>
    private const float m_ActionIconSizeZoomMin = 0.06f;
    private const float m_ActionIconSizeZoomMax = 0.08f;
    /// <summary>
    /// Gates registration with entering characters and selects between m_MaterialOn and
    /// m_MaterialOff.
    /// </summary>
    public bool m_IsActive = true;
    public float m_TimerMax;
    /// <summary>
    /// Elapsed time of a timed interaction, reset by CancelInteraction and writable through
    /// TimerCurrent.
    /// </summary>
    protected float m_TimerCurrent;

    /// <summary>
    /// Null until Start runs; UpdateActionIconScale checks for null, so a physics step before Start
    /// leaves the icon alone.
    /// </summary>
    protected GameObject m_Icon;
    public Material m_MaterialOn;
    public Material m_MaterialOff;

    protected GameObject m_GlowingVersion;
    #endregion

    #region Abstract functions
    protected abstract bool IsCompatible(Character character);
    protected abstract bool HasNeededTools(Character character);

    public abstract Material GetActionIcon(Character character);
    public abstract void UpdateActionIcon(Character character);
    public abstract bool Interact(Character character);
#endregion

    #region Life Cycle
    /// <summary>
    /// The icon lookup needs a parent with an ActionIcon child, while the glow child is optional.
    /// </summary>
    private void Start()
    {
        Transform glowObject = transform.FindChild("GlowEffect");
        if (glowObject)
        {
            m_GlowingVersion = glowObject.gameObject;
        }

        InitializeInteractiveObject();
        UpdateMaterial();
        
        ShowPreparationGlow();
    }

    protected void InitializeInteractiveObject()
    {
        m_Icon = transform.parent.FindChild("ActionIcon").gameObject;
        m_Icon.SetActive(false);
    }
    #endregion

#region Collision Detection

    #region Character
    /// <summary>
    /// Checks the entering object and its children for a Character first, then a GuardControl, then
    /// a Repairer, so only the first match gets its hook. A character is registered only while this
    /// object is active, compatible and the character has the needed tools, but the enter hook runs
    /// regardless.
    /// </summary>
    protected void OnTriggerEnter2D(Collider2D other)
    {

        Character character = other.gameObject.GetComponentInChildren<Character>();
        if (character)
        {
            OnTriggerEnterCustom(character);
            if (m_IsActive && IsCompatible(character) && HasNeededTools(character))
            {
                character.AddSurroundingInteractiveObject(this);
            }
        }
        else
        {
            GuardControl guard = other.gameObject.GetComponentInChildren<GuardControl>();
            if (guard)
            {
                OnTriggerEnterGuard(guard);
            }
            else
            {
                Repairer repairer = other.gameObject.GetComponentInChildren<Repairer>();
                if (repairer)
                {
                    OnTriggerEnterRepairer(repairer);
                }
            }
        }
       
    }

    protected void OnTriggerStay2D(Collider2D other)
    {
        Character character = other.gameObject.GetComponentInChildren<Character>();
        if (character)
        {

            OnTriggerStayCustom(character);
        }
    }

    /// <summary>
    /// Removal tests only m_IsActive and compatibility, not tools. The icon is hidden only when the
    /// leaving character is the selected one, so another character walking away does not close the
    /// selected character's icon.
    /// </summary>
    protected void OnTriggerExit2D(Collider2D other)
    {
        Character character = other.gameObject.GetComponentInChildren<Character>();
        if (character)
        {
            OnTriggerExitCustom(character);
            if (m_IsActive && IsCompatible(character))
            {
                character.RemoveSurroundingInteractiveObject(this);

                // When character walks away, close action icon
                if (Singleton<InteractionManager>.Instance.SelectedCharacter == character)
                {
                    HideActionIcon();
                }
            }
        }
        else
        {
            GuardControl guard = other.gameObject.GetComponentInChildren<GuardControl>();
            if (guard)
            {
                OnTriggerExitGuard(guard);
            }
            else
            {
                Repairer repairer = other.gameObject.GetComponentInChildren<Repairer>();
                if (repairer)
                {
                    OnTriggerExitRepairer(repairer);
                }
            }
        }
       
    }

    #endregion
    // Custom Functions for children

    protected virtual void OnTriggerEnterCustom(Character character)
    {
    }

    protected virtual void OnTriggerEnterGuard(GuardControl guardcontrol)
    {
    }

    protected virtual void OnTriggerStayCustom(Character character)
    {

    }

    /// <summary>
    /// Each repairer remembers the last interactive object whose trigger it entered.
    /// </summary>
    protected virtual void OnTriggerEnterRepairer(Repairer repairer)
    {
        repairer.ClosestInteractiveObject = this;

    }
    
    protected virtual void OnTriggerExitCustom(Character character)
    {
        
    }
    protected virtual void OnTriggerExitGuard(GuardControl guardcontrol)
    {
    }
    
    protected virtual void OnTriggerExitRepairer(Repairer repairer)
    {
    }


    #endregion

    #region Action Icon
    public bool IsActive()
    {
        return m_IsActive;
    }

    /// <summary>
    /// A click counts only while the icon is shown and its child collider contains the point.
    /// </summary>
    public virtual bool IsClicked(Vector2 contact)
    {
        return m_Icon.activeSelf && m_Icon.GetComponentInChildren<Collider2D>().OverlapPoint(contact);
    }

    public virtual void HideActionIcon()
    {
        m_Icon.SetActive(false);
    }

    /// <summary>
    /// Shows the icon and puts the material on its child named Icon.
    /// </summary>
    protected void SetActionIcon(Material icon)
    {
        if (!m_Icon)
        {
            Debug.LogError("Icone introuvable");
        }
        m_Icon.SetActive(true);
        m_Icon.transform.FindChild("Icon").renderer.material = icon;
    }
    #endregion



    /// <summary>
    /// Logs and returns null when the character has no CharacterControl.
    /// </summary>
    protected CharacterControl GetCharacterControl(Character character)
    {
        CharacterControl characterControl = character.transform.GetComponent<CharacterControl>();
        if (!characterControl)
        {
            Debug.LogError("[InteractiveObject] This character must have a 'CharacterControl' script");
        }
        return characterControl;
    }

    public virtual bool Interact(Repairer repairer)
    {
        return false;
    }

    public virtual bool IsOpaque()
    {
        return false;
    }

    /// <summary>
    /// Only the flag and material change; characters already inside keep any registration until
    /// they leave.
    /// </summary>
    public virtual void SetActive(bool state)
    {
        m_IsActive = state;
        UpdateMaterial();
    }

    /// <summary>
    /// Resets the shared timer, so a derived Interact that tests for a zero timer starts its timed
    /// phase over.
    /// </summary>
    public void CancelInteraction()
    {
        m_TimerCurrent = 0;
        StopSounds();
    }
    
    public virtual bool IsCancellable()
    {
        return true;
    }

    /// <summary>
    /// Objects without a renderer, or without both materials set, keep their current look.
    /// </summary>
    protected void UpdateMaterial()
    {
        
        if (!renderer)
        {
            return;
        }
        if (m_MaterialOff && m_MaterialOn)
        {
            if (m_IsActive)
            {
                renderer.material = m_MaterialOn;
            }
            else
            {
                renderer.material = m_MaterialOff;
            }
        }
    }

    protected virtual void FixedUpdate()
    {
        UpdateActionIconScale();
    }

    /// <summary>
    /// Mathf.Lerp clamps the zoom percentage to 0..1, so at 0.5 the icon gets 0.07 of the screen
    /// height, converted to a uniform x/y scale with z left at 1.
    /// </summary>
    protected void UpdateActionIconScale()
    {
        if (m_Icon)
        {
            CameraManager cameraManager = Singleton<CameraManager>.Instance;
            float currentZoomValue = cameraManager.ZoomPercentage;

            float newSpriteSize = Mathf.Lerp(m_ActionIconSizeZoomMin, m_ActionIconSizeZoomMax, currentZoomValue);
            float newScale = CameraManager.ConvertScreenHeightPercentageIntoScale(newSpriteSize);

            m_Icon.transform.localScale = new Vector3(newScale, newScale, 1.0f);
        }
    }

    #region Accessors/Mutators

    public float TimerCurrent
    {
        set { m_TimerCurrent = value; }
    }

    /// <summary>
    /// Does nothing when the object has no GlowEffect child.
    /// </summary>
    public virtual void ShowPreparationGlow()
    {
        if (m_GlowingVersion)
        {
            m_GlowingVersion.SetActive(true);
        }
    }

    public virtual void HidePreparationGlow()
    {
        if (m_GlowingVersion)
        {
            m_GlowingVersion.SetActive(false);
        }
    }

    /// <summary>
    /// Empty by default; CancelInteraction calls it so derived classes can stop their own sounds.
    /// </summary>
    public virtual void StopSounds()
    {
        
    }
    #endregion
}
