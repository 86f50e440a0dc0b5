/*
 * A safe like Safer: the character walks to it, holds FORCE_OPEN_SAFER for m_TimerMax seconds, and
 * the safe then deactivates and passes m_Money to GameManager. This variant never calls Win. When
 * the alarm is triggered, it only sets GameManager's Stealer to the character; otherwise it
 * records the money and returns the character to idle.
 */
using UnityEngine;
using CommandElements;
using System.Runtime.Serialization.Formatters.Binary;

public class Safer_Level4 : InteractiveObject
{
    public Material m_IconOpen;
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
        return Core.Instance.GetActionIcon(Core.ActionType.SAFE_OPEN);
    }

    public override void UpdateActionIcon(Character character)
    {
        SetActionIcon(Core.Instance.GetActionIcon(Core.ActionType.SAFE_OPEN));
    }

    public override bool Interact(Character character)
    {
        CharacterControl charControl = GetCharacterControl(character);

        if (charControl.IsWaitingForOrder())
        {
            charControl.OnDoubleClick(transform.position);
            charControl.SetCurrentMovement(CharacterControl.Movement.WALK_TO_OTHER_MOVEMENT);
            charControl.SetNextMovement(CharacterControl.Movement.FORCE_OPEN_SAFER);
            // A zero timer marks the start of a new opening for the check below.
            m_TimerCurrent = 0.0f;
        }
        else if (charControl.GetCurrentMovement() == CharacterControl.Movement.FORCE_OPEN_SAFER)
        {
            // This runs only on the first tick in FORCE_OPEN_SAFER, starting the back-use
            // animation and the on-screen timer once.
            if (m_TimerCurrent == 0.0f)
            {
                character.Animator.SetBool("BackUsing", true);
                character.ShowTimer();
            }
            m_TimerCurrent += Time.deltaTime;
            if (m_TimerCurrent < m_TimerMax)
            {
                character.UpdateTimer(m_TimerCurrent, m_TimerMax);
            }
            else
            {
                character.Animator.SetBool("BackUsing", false);

                // The safe stays inactive afterwards, so a finished opening cannot repeat.
                m_IsActive = false;

                GameManager gameManager = GameManager.Instance;

                gameManager.SafeMoney = m_Money;

                if (gameManager.AlarmTriggered())
                {
                    gameManager.Stealer = character;
                }


                charControl.SetCurrentMovement(CharacterControl.Movement.IDLE);
                return false;
            }
        }
        return true;
    }
}
