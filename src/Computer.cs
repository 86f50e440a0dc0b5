/*
 * Panel that the Chacker hacks to trigger the controllables subscribed to it, and that a Repairer
 * can put back. Over repeated Interact calls, the first sends the character to the computer. Later
 * calls during CRACK_PANEL_BOARD advance m_TimerCurrent to m_TimerMax, then fire every
 * subscriber's OnControllerTrigger and switch the computer off. The Repairer takes a fixed 2
 * seconds, switches it back on and fires the subscribers again, so a toggling controllable such as
 * CameraDetection flips back.
 */
using UnityEngine;

public class Computer : Controller
{
    protected override bool IsCompatible(Character character)
    {
        return character is Chacker;
    }

    protected override bool HasNeededTools(Character character)
    {
        // Hacking needs no item.
        return true;
    }

    public override Material GetActionIcon(Character character)
    {
        return Core.Instance.GetActionIcon(Core.ActionType.COMPUTER_HACK);
    }

    public override void UpdateActionIcon(Character character)
    {
        SetActionIcon(Core.Instance.GetActionIcon(Core.ActionType.COMPUTER_HACK));
    }
    
    public override bool Interact(Character character)
    {
        CharacterControl chacker = GetCharacterControl(character);

        if (chacker.IsWaitingForOrder())
        {
            chacker.OnDoubleClick(transform.position);
            chacker.SetCurrentMovement(CharacterControl.Movement.WALK_TO_OTHER_MOVEMENT);
            chacker.SetNextMovement(CharacterControl.Movement.CRACK_PANEL_BOARD);
            m_TimerCurrent = 0;
        }
        else if (chacker.GetCurrentMovement() == CharacterControl.Movement.CRACK_PANEL_BOARD)
        {
            // First call of the hack: start the timer display, the back-facing animation and the
            // hacking sound, and hide the action icon.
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
                // Each subscriber is triggered once when the hack completes.
                foreach (Controllable controllable in m_Subscribers)
                {
                    controllable.OnControllerTrigger();
                }
                chacker.SetCurrentMovement(CharacterControl.Movement.IDLE);
                SetActive(false);
                character.Animator.SetBool("BackUsing", false);
                Singleton<SoundManager>.Instance.Stop("Sound_Chacker_Hacking");
                Singleton<SoundManager>.Instance.Play("Sound_Computer_Hacked");
                // Resetting to zero lets a later Repairer call recognise its own first call and
                // start its animation and sound.
                m_TimerCurrent = 0;
                return false;
            }
        }
        return true;
    }

    public override bool Interact(Repairer repairer)
    {
        if (m_TimerCurrent == 0)
        {
            repairer.Animator.SetBool("BackUsing", true);
            Singleton<SoundManager>.Instance.Play("Sound_Chacker_Hacking");
        }

        m_TimerCurrent += Time.deltaTime;
        // Repair takes a fixed 2 seconds of accumulated Time.deltaTime whatever m_TimerMax is, for
        // example about 100 calls 0.02 s apart.
        if (m_TimerCurrent >= 2)
        {
            SetActive(true);
            repairer.Animator.SetBool("BackUsing", false);
            Singleton<SoundManager>.Instance.Stop("Sound_Chacker_Hacking");
            foreach (Controllable controllable in m_Subscribers)
            {
                controllable.OnControllerTrigger();
            }
            return false;
        }
        return true;
    }

    public override void StopSounds()
    {
        // Stop the sound of the computer hacking
        Singleton<SoundManager>.Instance.Stop("Sound_Chacker_Hacking");
    }
}
