/*
 * A character that can disguise itself for a limited time and drop laxative donuts, each paid for
 * with an item from GameManager. Both actions follow the same order. The public starter checks for
 * and uses the item, stops movement, fires an animator trigger and parks the movement in
 * BREAK_WALL. A second method, Disguise or PositionLaxative, then applies the effect and returns
 * to IDLE. UpdateCharacter ends the disguise once m_DisguiseTime seconds have passed since it
 * started.
 */
using UnityEngine;

public class Cameleon : Character
{
  public Material m_Disguise;
  public float m_DisguiseTime;
  public bool m_InDisguise;

  protected ParticleSystem m_Smoke;
  protected float m_DisguiseStartingTime;
  protected Material m_DefaultMaterial;
  protected Vector2 m_DonutPosition;
  protected GameObject m_Laxative;

  private void Start()
  {
    m_CharacterType = (int)CharacterTypes.CAMELEON;
    m_DefaultMaterial = renderer.material;
    if(!m_DefaultMaterial)
      Debug.LogError("[Cameleon] Can't get default material");

    // The sibling Laxative object is kept inactive as a template that PositionLaxative clones.
    m_Laxative = transform.parent.FindChild("Laxative").gameObject;
    m_Laxative.SetActive(false);

    m_Smoke = transform.GetComponentInChildren<ParticleSystem>();
    if(!m_Smoke)
      Debug.LogError("[Cameleon] Can't find Smoke effect");
    m_DonutPosition = transform.FindChild("DonutPosition").position;
  }
  public override void UpdateCharacter()
  {
    // Example: with m_DisguiseTime 10 and a start at Time.time 5, the disguise ends on the first
    // update at or after 15.
    if(m_InDisguise && Time.time - m_DisguiseStartingTime >= m_DisguiseTime)
    {
      CancelDisguise();
    }
    // Same polling as Character.UpdateCharacter, without its debug log.
    InteractiveObject interactionBackup = m_SelectedInteractiveObject;
    if (m_SelectedInteractiveObject && !m_SelectedInteractiveObject.Interact(this))
    {
      m_Timer.Hide();
      if (m_SelectedInteractiveObject == interactionBackup)
      {
        if (!m_SelectedInteractiveObject.IsActive())
          RemoveSurroundingInteractiveObject(m_SelectedInteractiveObject);
        m_SelectedInteractiveObject = null;
      }
    }
  }

  public int GetDisguiseRemainingTime()
  {
    // Truncates toward zero: with m_DisguiseTime 10 and a start at 5, at time 7.6 it returns 7.
    return (int)(m_DisguiseTime - (Time.time - m_DisguiseStartingTime));
  }

  public void StartDisguise()
  {
    if(!Singleton<GameManager>.Instance.HasNeededItem(Core.Instance.GetItem(Core.ItemType.DISGUISE)))
      return;
    Singleton<GameManager>.Instance.UseTool(Core.Instance.GetItem(Core.ItemType.DISGUISE));

    CharacterControl characterControl = transform.GetComponent<CharacterControl>();
    characterControl.StopMoving();

    m_Animator.SetTrigger("Disguise");
    Singleton<SoundManager>.Instance.Play("Sound_Cameleon_Disguise");
    // The duration counts from here, not from when Disguise swaps the material.
    m_DisguiseStartingTime = Time.time;
    m_InDisguise = true;
    characterControl.SetCurrentMovement(CharacterControl.Movement.BREAK_WALL);
  }

  // called by the animator controler
  public void Disguise()
  {
    Debug.Log("Disguising");
    CharacterControl characterControl = transform.GetComponent<CharacterControl>();
    m_Smoke.Play();
    renderer.material = m_Disguise;
    Singleton<SoundManager>.Instance.Play("Sound_Cameleon_Disguise");
    characterControl.SetCurrentMovement(CharacterControl.Movement.IDLE);
  }

  public void CancelDisguise()
  {
    Debug.Log("Cancelling disguise");
    m_DisguiseStartingTime = 0.0f;
    renderer.material = m_DefaultMaterial;
    m_InDisguise = false;
    // Smoke plays both when the disguise is applied and when it is removed.
    m_Smoke.Play();
  }

  public bool IsDisguised()
  {
    return m_InDisguise;
  }

  public void DropLaxative()
  {
    if(Singleton<GameManager>.Instance.HasNeededItem(Core.Instance.GetItem(Core.ItemType.LAXATIVE)))
    {
      CharacterControl characterControl = transform.GetComponent<CharacterControl>();
      characterControl.StopMoving();

      Singleton<GameManager>.Instance.UseTool(Core.Instance.GetItem(Core.ItemType.LAXATIVE));
      Debug.Log("[Cameleon] Dropping Donut");
      m_Animator.SetTrigger("Donut");
      characterControl.SetCurrentMovement(CharacterControl.Movement.BREAK_WALL);
    }
  }

  public void PositionLaxative()
  {
    Debug.Log("Position laxative");
    CharacterControl characterControl = transform.GetComponent<CharacterControl>();
    characterControl.SetCurrentMovement(CharacterControl.Movement.IDLE);
    // Read again so the donut lands at the character's current position, not the one cached in
    // Start.
    m_DonutPosition = transform.FindChild("DonutPosition").position;
    GameObject laxative = Instantiate(m_Laxative) as GameObject;
    laxative.SetActive(true);
    // Detached from the hierarchy so the donut stays where it was placed when the character moves.
    laxative.transform.parent = null;
    laxative.transform.position = m_DonutPosition;
    Singleton<SoundManager>.Instance.Play("Sound_Trampoline_Setup");
  }

  /// <summary>
  /// Returns Core.CharacterType and hides object.GetType, so calls through a Character reference
  /// get the enum.
  /// </summary>
  public override Core.CharacterType GetType()
  {
    return Core.CharacterType.CAMELEON;
  }
}
