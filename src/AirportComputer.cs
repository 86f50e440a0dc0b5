/*
 * Works as a timed switch. The first interaction sends the character walking to it, and at the
 * panel each later poll adds frame time until m_TimerMax is reached. Then every subscribed
 * Controllable receives OnControllerTrigger and the computer deactivates itself. AirportLight and
 * Plane are Controllables whose callbacks toggle a light and make the plane usable.
 */
using UnityEngine;

public class AirportComputer : Controller
{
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
    return Core.Instance.GetActionIcon(Core.ActionType.SWITCH_PRESS);
  }

  public override void UpdateActionIcon(Character character)
  {
    SetActionIcon(Core.Instance.GetActionIcon(Core.ActionType.SWITCH_PRESS));
  }

  public override bool Interact(Character character)
  {
    CharacterControl characterControl = GetCharacterControl(character);
    // Only a character with no pending order is sent here, with CRACK_PANEL_BOARD queued as the
    // movement the branch below waits for.
    if (characterControl.IsWaitingForOrder())
    {
      characterControl.OnDoubleClick(transform.position);
      characterControl.SetCurrentMovement(CharacterControl.Movement.WALK_TO_OTHER_MOVEMENT);
      characterControl.SetNextMovement(CharacterControl.Movement.CRACK_PANEL_BOARD);
      m_TimerCurrent = 0;
    }
    else if (characterControl.GetCurrentMovement() == CharacterControl.Movement.CRACK_PANEL_BOARD)
    {
      // The timer is reset to zero before the walk, so zero marks the first tick at the panel, and
      // the timer, animation, sound and icon are set up only once.
      if (m_TimerCurrent == 0)
      {
        character.ShowTimer();
        character.Animator.SetBool("BackUsing", true);
        Singleton<SoundManager>.Instance.Play("Sound_Chacker_Hacking");
        HideActionIcon();
      }
      m_TimerCurrent += Time.deltaTime;
      if (m_TimerCurrent < m_TimerMax)
      {
        character.UpdateTimer(m_TimerCurrent, m_TimerMax);
      }
      else
      {
        // This branch notifies subscribers and stops the hacking loop. Returning false makes
        // Character.UpdateCharacter hide the timer and, since m_IsActive is now false, forget this
        // computer.
        foreach (Controllable controllable in m_Subscribers)
        {
          controllable.OnControllerTrigger();
        }
        characterControl.SetCurrentMovement(CharacterControl.Movement.IDLE);
        m_IsActive = false;
        character.Animator.SetBool("BackUsing", false);
		Singleton<SoundManager>.Instance.Stop("Sound_Chacker_Hacking");
        m_TimerCurrent = 0;
        return false;
      }
    }
    return true;
  }
}
