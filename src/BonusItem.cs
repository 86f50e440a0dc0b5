/*
 * A pickup the character must stand at for m_TimerMax seconds. The first interaction walks the
 * character over and later polls fill the timer. On completion GameManager.CollectBonus receives
 * this item and the character, and then the item's parent object is deactivated.
 */
using UnityEngine;

public class BonusItem : InteractiveObject
{
  public int m_Money;

  protected override bool IsCompatible(Character character)
  {
    return true;
  }

  protected override bool HasNeededTools(Character character)
  {
    return true;
  }

  public override Material GetActionIcon(Character character)
  {
    return Core.Instance.GetActionIcon(Core.ActionType.COLLECTABLE_PICK);
  }

  public override void UpdateActionIcon(Character character)
  {
    SetActionIcon(Core.Instance.GetActionIcon(Core.ActionType.COLLECTABLE_PICK));
  }

  public override bool Interact(Character character)
  {
    CharacterControl characterControl = GetCharacterControl(character);
    if (characterControl.IsWaitingForOrder())
    {
      characterControl.OnDoubleClick(transform.position);
      characterControl.SetCurrentMovement(CharacterControl.Movement.WALK_TO_OTHER_MOVEMENT);
      characterControl.SetNextMovement(CharacterControl.Movement.CRACK_PANEL_BOARD);
      m_TimerCurrent = 0;
    }
    else if (characterControl.GetCurrentMovement() == CharacterControl.Movement.CRACK_PANEL_BOARD)
    {
      // Zero means the first tick at the item, so the timer and animation start only then.
      if (m_TimerCurrent == 0)
      {
        character.ShowTimer();
        character.Animator.SetBool("BackUsing", true);
        HideActionIcon();
      }
      m_TimerCurrent += Time.deltaTime;
      if (m_TimerCurrent < m_TimerMax)
      {
        character.UpdateTimer(m_TimerCurrent, m_TimerMax);
      }
      else
      {
        // CollectBonus runs while the item's GameObject is still enabled, and the parent is
        // switched off after it. Returning false tells Character.UpdateCharacter to hide the timer
        // and forget the now inactive item.
        m_IsActive = false;
        characterControl.SetCurrentMovement(CharacterControl.Movement.IDLE);
        character.Animator.SetBool("BackUsing", false);
        Singleton<GameManager>.Instance.CollectBonus(this, character);
        transform.parent.gameObject.SetActive(false);
        return false;
      }
    }
    return true;
  }
}
