/*
 * A safe that any character can force open by holding the action for m_TimerMax seconds. The first
 * Interact call sends the character walking to it and queues FORCE_OPEN_SAFER. Later calls in that
 * movement advance the timer, and on completion the safe deactivates and hands m_Money to
 * GameManager. If the alarm is triggered, the character becomes GameManager's Stealer; otherwise
 * the level is won at once.
 */
using UnityEngine;
using CommandElements;
using System.Runtime.Serialization.Formatters.Binary;

public class Safer : InteractiveObject
{
    public int m_Money;
    public Material m_IconOpen;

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
            // Resetting to 0 is what lets the first tick in FORCE_OPEN_SAFER start the animation
            // and show the timer.
            m_TimerCurrent = 0.0f;
        }
        else if (charControl.GetCurrentMovement() == CharacterControl.Movement.FORCE_OPEN_SAFER)
        {
            // This is true only on the first tick after the order, since the timer grows from here
            // on.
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

                // Clearing m_IsActive stops the safe from being opened a second time.
                m_IsActive = false;

                GameManager gameManager = GameManager.Instance;
                
                gameManager.SafeMoney = m_Money;

                // With the alarm up, winning is left to whatever GameManager does with Stealer.
                if (gameManager.AlarmTriggered())
                {
                    gameManager.Stealer = character;
                }
                else
                {
                    gameManager.Win();
                }

                    charControl.SetCurrentMovement(CharacterControl.Movement.IDLE);
                // False signals the interaction is over; every other path returns true.
                return false;
            }
        }
        return true;
    }
}
