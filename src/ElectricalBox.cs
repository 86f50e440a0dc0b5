/*
 * Electrical box that the Thief cuts with the cutting pliers to trigger its subscribed
 * controllables, and that a Repairer restores. Repeated Interact calls first send the Thief to the
 * box. Then, during CRACK_PANEL_BOARD, they advance m_TimerCurrent to m_TimerMax before firing
 * every subscriber's OnControllerTrigger and switching the box off. The Repairer takes a fixed 2
 * seconds, switches the box back on and fires the subscribers again.
 */
using UnityEngine;

public class ElectricalBox : Controller
{
    protected override bool IsCompatible(Character character)
    {
        return character is Thief;
    }

    protected override bool HasNeededTools(Character character)
    {
        // The pliers are only checked for here; no UseTool call is made, unlike the Chacker
        // anchors.
        return Singleton<GameManager>.Instance.HasNeededItem(Core.Instance.GetItem(Core.ItemType.CUTTING_PLIERS));
    }

    public override Material GetActionIcon(Character character)
    {
        // The pliers item's own icon serves as the action icon.
        return Core.Instance.GetItem(Core.ItemType.CUTTING_PLIERS).Icon;
    }

    public override void UpdateActionIcon(Character character)
    {
        SetActionIcon(Core.Instance.GetItem(Core.ItemType.CUTTING_PLIERS).Icon);
    }
    
    public override bool Interact(Character character)
    {
        CharacterControl characterControl = GetCharacterControl(character);

        // First call: walk to the box and queue the panel action; the timer starts from zero for
        // the next phase.
        if (characterControl.IsWaitingForOrder())
        {
            characterControl.OnDoubleClick(transform.position);
            characterControl.SetCurrentMovement(CharacterControl.Movement.WALK_TO_OTHER_MOVEMENT);
            characterControl.SetNextMovement(CharacterControl.Movement.CRACK_PANEL_BOARD);
            m_TimerCurrent = 0;
        }
        else if (characterControl.GetCurrentMovement() == CharacterControl.Movement.CRACK_PANEL_BOARD)
        {
            // Zero marks the first call of the cutting phase, which starts the timer display,
            // animation and cutting sound and hides the icon.
            if (m_TimerCurrent == 0)
            {
                character.ShowTimer();
                character.Animator.SetBool("BackUsing", true);
                Singleton<SoundManager>.Instance.Play("Sound_Cutting_Electrical_Box");
                HideActionIcon();
            }

            // For example, with m_TimerMax 3 and calls 0.02 s apart, the subscribers fire on about
            // the 150th call.
            m_TimerCurrent += Time.deltaTime;
            if (m_TimerCurrent < m_TimerMax)
            {
                character.UpdateTimer(m_TimerCurrent, m_TimerMax);
            }
            else
            {
                foreach (Controllable controllable in m_Subscribers)
                {
                    controllable.OnControllerTrigger();
                }
                characterControl.SetCurrentMovement(CharacterControl.Movement.IDLE);
                SetActive(false);
                character.Animator.SetBool("BackUsing", false);
                Singleton<SoundManager>.Instance.Stop("Sound_Cutting_Electrical_Box");
                // Reset so that a later Repairer call sees zero and starts its animation and
                // repair sound.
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
            Singleton<SoundManager>.Instance.Play("Sound_Repairer_Repairing");
        }

        m_TimerCurrent += Time.deltaTime;
        // A fixed 2 s of accumulated Time.deltaTime, independent of m_TimerMax.
        if (m_TimerCurrent >= 2)
        {
            SetActive(true);
            repairer.Animator.SetBool("BackUsing", false);
            Singleton<SoundManager>.Instance.Stop("Sound_Repairer_Repairing");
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
        // Stops only the cutting sound, not the repair sound a Repairer starts.
        Singleton<SoundManager>.Instance.Stop("Sound_Cutting_Electrical_Box");
    }
}
