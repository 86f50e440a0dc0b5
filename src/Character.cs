/*
 * Base of all playable characters. It tracks the interactive objects near the character, the one
 * currently selected, and a timer and particle system found beside it under its parent.
 * StartAction selects an object and calls Interact once. UpdateCharacter then calls Interact each
 * time it runs until that returns false, hides the timer, and drops the object once it reports
 * itself inactive. CancelInteraction ends an action early and resets the animator and movement to
 * IDLE.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class Character : BaseClass
{
  public enum CharacterTypes
  {
    THIEF,
    CHACKER,
    ENGINEER,
    CAMELEON
  };

  /// <summary>
  /// Holds a CharacterTypes value as an int; Cameleon and Chacker set it in Start, while GetType
  /// returns the separate Core.CharacterType.
  /// </summary>
  protected int m_CharacterType;
  public float m_MaxSpeed = 2.5f;
  protected Animator m_Animator;
  protected InteractiveObject m_SelectedInteractiveObject;
  protected List<InteractiveObject> m_SurroundingInteractiveObjects;
  protected CharacterTimer m_Timer;
  protected float m_DepthBackUp;
  protected ParticleSystem m_ParticleSystem;

  private void Awake()
  {
    m_DepthBackUp = transform.position.z;
    Deselect();

    m_Animator = GetComponent<Animator>();
    if(!m_Animator)
    {
      Debug.LogError("[Character] Can't find animator component");
    }

    m_SurroundingInteractiveObjects = new List<InteractiveObject>();

    // The timer and particle system are looked up under the parent, so the character needs
    // TimerAnchor/Timer and Particle System children beside it.
    m_Timer = transform.parent.FindChild("TimerAnchor/Timer").gameObject.GetComponent<CharacterTimer>();
    if (!m_Timer)
    {
      Debug.LogError("[Character] No timer assigned");
    }

	m_ParticleSystem = transform.parent.FindChild("Particle System").particleSystem;
	if(!m_ParticleSystem)
	{
		Debug.LogError("[Character] Can't find the particle system");
	}
	DeactivateParticleSystem();
  }

  public int GetCharacterType()
  {
    return m_CharacterType;
  }

  public float GetMaxSpeed()
  {
    return m_MaxSpeed;
  }

  public void AddSurroundingInteractiveObject(InteractiveObject interactiveObject)
  {
    // The Contains check keeps each object in the list at most once.
    if(!m_SurroundingInteractiveObjects.Contains(interactiveObject))
      m_SurroundingInteractiveObjects.Add(interactiveObject);
  }

  public void RemoveSurroundingInteractiveObject(InteractiveObject interactiveObject)
  {
    // Clearing the selection first means the removed object is no longer interacted with.
    if (m_SelectedInteractiveObject == interactiveObject)
      m_SelectedInteractiveObject = null;

    m_SurroundingInteractiveObjects.Remove(interactiveObject);
  }

  public bool StartAction(InteractiveObject selectedAction)
  {
    m_SelectedInteractiveObject = selectedAction;
    if(m_SelectedInteractiveObject)
    {
      // For objects like AirportComputer, this call sends the character walking to the object; the
      // timer icon is set from the object right after.
      m_SelectedInteractiveObject.Interact(this);
      m_Timer.SetActionMaterial(m_SelectedInteractiveObject.GetActionIcon(this));
      // An object that finished within this single call is forgotten at once.
      if (!m_SelectedInteractiveObject.IsActive())
        RemoveSurroundingInteractiveObject(m_SelectedInteractiveObject);
    }
    // False only when null was passed, which also clears any previous selection.
    return m_SelectedInteractiveObject != null;
  }

  public bool IsClicked(Vector2 contact)
  {
    return IsCharacterClicked(contact);
  }

  public bool IsCharacterClicked(Vector2 contact)
  {
    // The hit test uses the parent's 2D collider, not one on this object.
    return transform.parent.collider2D.OverlapPoint(contact);
  }

  public void ShowTimer()
  {
    m_Timer.Show();
  }

  public void UpdateTimer(float currentTime, float maximumTime)
  {
    m_Timer.UpdateTimer(currentTime, maximumTime);
  }

  public IList<InteractiveObject> GetSurroundingInteractiveObjects()
  {
    return m_SurroundingInteractiveObjects;
  }

  public virtual void UpdateCharacter()
  {
    InteractiveObject interactionBackup = m_SelectedInteractiveObject;
    if (m_SelectedInteractiveObject && !m_SelectedInteractiveObject.Interact(this))
    {
      Debug.Log("THE DEV LOG : " + interactionBackup.ToString());
      m_Timer.Hide();
      // If Interact itself changed the selection, the new selection is kept and only the timer is
      // hidden.
      if (m_SelectedInteractiveObject == interactionBackup)
      {
        if (!m_SelectedInteractiveObject.IsActive())
          RemoveSurroundingInteractiveObject(m_SelectedInteractiveObject);
        m_SelectedInteractiveObject = null;
      }
    }
  }

  public void Trigger(string action)
  {
    m_Animator.SetTrigger(Animator.StringToHash(action));
  }

  public virtual void UpdateSurroundingObjectsActionIcons()
  {
    foreach (InteractiveObject surroundingObject in m_SurroundingInteractiveObjects)
    {
      surroundingObject.UpdateActionIcon(this);
    }
  }

  public void HideSurroundingObjectsActionIcons()
  {
    foreach (InteractiveObject surroundingObject in m_SurroundingInteractiveObjects)
    {
      // Lift icons are left visible when the others are hidden.
      if (!(surroundingObject is Lift))
        surroundingObject.HideActionIcon();
    }
  }

  public void CheckSurroundingObjectsActionIcons()
  {
    IList<InteractiveObject> toRemove = new List<InteractiveObject>();
    // Inactive objects are gathered first and removed afterwards, because removing from a List
    // inside its own foreach throws InvalidOperationException.
    foreach (InteractiveObject surroundingObject in m_SurroundingInteractiveObjects)
    {
      if (!surroundingObject.m_IsActive)
      {
        toRemove.Add(surroundingObject);
      }
    }
    foreach (InteractiveObject surroundingObject in toRemove)
    {
      RemoveSurroundingInteractiveObject(surroundingObject);
    }
  }

  public abstract Core.CharacterType GetType();

  public InteractiveObject GetClickedSurroundingObject(Vector2 contact)
  {
    foreach (InteractiveObject surroundingObject in m_SurroundingInteractiveObjects)
    {
      // Skips destroyed entries, which Unity objects report as false; the first clicked object in
      // list order wins.
      if (surroundingObject)
      {
        if (surroundingObject.IsClicked(contact))
        {
          return surroundingObject;
        }
      }
    }
    return null;
  }

  public void Show()
  {
    renderer.enabled = true;
  }

  public void Hide()
  {
    renderer.enabled = false;
  }

  public bool IsHidden()
  {
    return !renderer.enabled;
  }

  public bool IsInteracting()
  {
    return SelectedInteractiveObject != null;
  }

  public void CancelInteraction()
  {
    m_Timer.Hide();
    // Objects that are not cancellable get no callback but are still deselected.
    if(m_SelectedInteractiveObject
      && m_SelectedInteractiveObject.IsCancellable())
    {
      m_SelectedInteractiveObject.CancelInteraction();
    }
    m_SelectedInteractiveObject = null;
    // The animator and movement are reset whether or not an object was selected.
    m_Animator.SetBool("BackUsing", false);
    m_Animator.SetTrigger("Done");
    m_Animator.SetFloat("Speed", 0);
    CharacterControl characterControl = GetComponent<CharacterControl>();
    characterControl.SetCurrentMovement(CharacterControl.Movement.IDLE);
  }

  public bool IsInteractionCancellable()
  {
    if(!m_SelectedInteractiveObject)
      return false;
    return m_SelectedInteractiveObject.IsCancellable();
  }

  public InteractiveObject SelectedInteractiveObject
  {
    get
    {
      return m_SelectedInteractiveObject;
    }
    set
    {
      m_SelectedInteractiveObject = value;
    }
  }

  public void Select()
  {
    Debug.Log("Selecting");
  }

  public void Deselect()
  {
    Debug.Log("Deselecting");
  }

  public float DepthBackUp
  {
    get
    {
      return m_DepthBackUp;
    }
  }

  // Setter for monster check when hidden
  public bool IsHiddenByDoor
  {
    get;
    set;
  }

  public void ActivateParticleSystem()
  {
    m_ParticleSystem.Play();
  }

  public void DeactivateParticleSystem()
  {
    m_ParticleSystem.Stop();
  }

  public Animator Animator
  {
    get
    {
      return m_Animator;
    }
  }
}
