/*
 * A trampoline spot with two phases controlled by m_IsSet. While unset, a character carrying the
 * trampoline item walks over, holds for m_TimerMax seconds, uses up the item and makes the child
 * "Trampoline" object visible. Once set, Interact stops walking the character there. Instead it
 * locks fast forward and asks the character's controller to bounce, to the left when
 * m_BounceToTheLeft is set. The trampoline animation plays the first time that bouncing character
 * leaves the trigger. Placement can be cancelled only before the trampoline is set.
 */
using UnityEngine;
using CommandElements;

public class Trampoline_Bottom : InteractiveObject
{
    // Protected members
    public bool m_BounceToTheLeft;
    protected bool m_IsSet;
    protected bool m_AnimationPlayed;
    protected GameObject m_Trampoline;

    // Private members

    private void Awake()
    {
        // The spot needs a child named "Trampoline"; without it, gameObject is read from a null
        // result and Awake throws.
        m_Trampoline = transform.FindChild("Trampoline").gameObject;
        // Every level starts with the trampoline hidden and unplaced.
        UnsetTrampoline();
    }

    protected override bool IsCompatible(Character character)
    {
        return true;
    }
    protected override bool HasNeededTools(Character character)
    {
        // Once placed, the trampoline needs no item; before that, the item must be in
        // GameManager's inventory.
        return m_IsSet || GameManager.Instance.HasNeededItem(Core.Instance.GetItem(Core.ItemType.TRAMPOLINE));
    }

    public override Material GetActionIcon(Character character)
    {
        if (m_IsSet)
        {
            return Core.Instance.GetActionIcon(Core.ActionType.TRAMPOLINE_JUMP);
        }
        else
        {
            return Core.Instance.GetItem(Core.ItemType.TRAMPOLINE).Icon;
        }
    }

    public override void UpdateActionIcon(Character character)
    {
        if (m_IsSet)
        {
            SetActionIcon(Core.Instance.GetActionIcon(Core.ActionType.TRAMPOLINE_JUMP));
        }
        else
        {
            SetActionIcon(Core.Instance.GetItem(Core.ItemType.TRAMPOLINE).Icon);
        }
    }

    public override bool Interact(Character character)
    {
        CharacterControl charControl = GetCharacterControl(character);

        if (!m_IsSet)
        {
            if (charControl.IsWaitingForOrder())
            {
                charControl.OnDoubleClick(transform.position);
                charControl.SetCurrentMovement(CharacterControl.Movement.WALK_TO_OTHER_MOVEMENT);
                charControl.SetNextMovement(CharacterControl.Movement.SET_TRAMPOLINE);
                // Zero marks a fresh placement, so the next SET_TRAMPOLINE tick starts the timer
                // display and animation.
                m_TimerCurrent = 0.0f;
            }
            else if (charControl.GetCurrentMovement() == CharacterControl.Movement.SET_TRAMPOLINE)
            {
                if (m_TimerCurrent == 0.0f)
                {
                    character.ShowTimer();
                    character.Animator.SetBool("BackUsing", true);
                }
                m_TimerCurrent += Time.deltaTime;
                if (m_TimerCurrent < m_TimerMax)
                {
                    character.UpdateTimer(m_TimerCurrent, m_TimerMax);
                }
                else
                {
                    character.Animator.SetBool("BackUsing", false);
                    SoundManager.Instance.Play("Sound_Trampoline_Setup");
                    charControl.SetCurrentMovement(CharacterControl.Movement.IDLE);
                    // The item is consumed only when placement completes, so an interrupted setup
                    // keeps it.
                    GameManager.Instance.UseTool(Core.Instance.GetItem(Core.ItemType.TRAMPOLINE));
                    SetTrampoline();
                    return false;
                }
            }
        }
        else
        {
            if (charControl.IsWaitingForOrder())
            {
                // Both flags reset for each jump, so every bounce can play the animation once
                // more.
                m_AnimationPlayed = false;
                m_TimerCurrent = 0.0f;
                GameManager.Instance.LockFastForward();
                charControl.PrepareToBounce(transform.position, m_BounceToTheLeft);
            }
        }
        return true;
    }

    protected override void OnTriggerExitCustom(Character character)
    {
        CharacterControl charControl = GetCharacterControl(character);
        // Only a character already in BOUNCE triggers the animation, and m_AnimationPlayed keeps
        // further exits in the same bounce from restarting it.
        if (charControl.GetCurrentMovement() == CharacterControl.Movement.BOUNCE && !m_AnimationPlayed)
        {
            m_Trampoline.animation.Play("Trampoline");

            m_AnimationPlayed = true;
        }
    }

    protected void SetTrampoline()
    {
        m_IsSet = true;
        m_Trampoline.SetActive(true);
    }
    protected void UnsetTrampoline()
    {
        m_IsSet = false;
        m_Trampoline.SetActive(false);
    }
    public override bool IsCancellable()
    {
        // A placed trampoline cannot be cancelled.
        return !m_IsSet;
    }
}
