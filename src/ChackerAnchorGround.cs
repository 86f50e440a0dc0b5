/*
 * Ground-level climbing anchor for the Chacker with the same walk, break and climb sequence as
 * ChackerAnchor. Here, though, the climb targets this anchor's own position and ends at its own
 * Ending Zone rather than at a paired anchor. Awake reads the height range and wall side from the
 * ChackerAnchorSet two levels up, so they are ready before any Start runs. Interact also records
 * the anchor as the Chacker's last interaction position.
 */
using UnityEngine;

public class ChackerAnchorGround : InteractiveObject
{
	public bool m_WallToTheRight = true;

    protected float m_HeightMin;
    protected float m_HeightMax;

    protected Transform m_EndingZone = null;
    
	// Use this for initialization
	protected void Awake ()
	{
        // Awake expects the parent to hold an "Ending Zone" child and the grandparent to hold
        // HeightMin, HeightMax and a ChackerAnchorSet.
        m_EndingZone = transform.parent.FindChild("Ending Zone");

		m_HeightMin = transform.parent.parent.FindChild("HeightMin").position.y;
		m_HeightMax = transform.parent.parent.FindChild("HeightMax").position.y;

		m_WallToTheRight = transform.parent.parent.GetComponent<ChackerAnchorSet>().GetFacingRight();
	}

    protected override bool IsCompatible(Character character)
    {
        return character is Chacker;
    }

    protected override bool HasNeededTools(Character character)
    {
        return Singleton<GameManager>.Instance.HasNeededItem(Core.Instance.GetItem(Core.ItemType.CAT_PAW));
    }

    public override Material GetActionIcon(Character character)
    {
        return Core.Instance.GetActionIcon(Core.ActionType.CLIMB);
    }

    public override void UpdateActionIcon(Character character)
    {
        SetActionIcon(Core.Instance.GetActionIcon(Core.ActionType.CLIMB));
    }
    
    public override bool Interact(Character character)
    {
        ChackerControl chacker = character.transform.parent.GetComponentInChildren<ChackerControl>();

        if (chacker.IsWaitingForOrder())
        {
            chacker.OnDoubleClick(transform.position);
            // The Chacker keeps this position as its last interaction point.
            chacker.SetLastInteractionPosition(transform.position);
            chacker.SetCurrentMovement(CharacterControl.Movement.WALK_UNTIL_COLLISION);
            chacker.SetNextMovement(CharacterControl.Movement.BREAK_WALL);
            m_TimerCurrent = 0;
        }
        else if (chacker.GetCurrentMovement() == CharacterControl.Movement.BREAK_WALL)
        {
            // The CAT_PAW is used once, on the first call of the break phase while the timer is
            // still zero.
            if (m_TimerCurrent == 0)
            {
                character.ShowTimer();
                Singleton<GameManager>.Instance.UseTool(Core.Instance.GetItem(Core.ItemType.CAT_PAW));
            }

            m_TimerCurrent += Time.deltaTime;
            if (m_TimerCurrent < m_TimerMax)
            {
                character.UpdateTimer(m_TimerCurrent, m_TimerMax);
            }
            else
            {
                chacker.SetCurrentMovement(CharacterControl.Movement.IDLE);
                // Stopping drops the Chacker at this anchor's own Ending Zone; starting climbs
                // from this anchor's position within the height range read in Awake.
                if (chacker.IsClimbing())
                {
                    chacker.StopClimbing(m_EndingZone.position);
                }
                else
                {
                    chacker.StartClimbing(m_WallToTheRight, transform.position, m_HeightMin, m_HeightMax);
                }
                // False tells the caller the interaction is over; every other path returns true to
                // keep it going.
                return false;
            }
        }

        return true;
    }
}
