/*
 * Climbing anchor for the Chacker. Once ordered, the character walks here, breaks into the wall on
 * a timer, then starts or ends a climb linked to the paired anchor m_Anchor. Start reads the
 * height range and wall side from the ChackerAnchorSet above and the exit point from an "Ending
 * Zone" sibling. Interact is called repeatedly, keeps its progress in m_TimerCurrent and returns
 * false once the climb has been started or stopped.
 */
using UnityEngine;

public class ChackerAnchor : InteractiveObject
{
	public bool m_WallToTheRight = true;

    protected Transform m_EndingZone = null;

	/// <summary>
	/// Paired anchor: its position is the climb target, and its Ending Zone is the exit point when
	/// this anchor ends a climb.
	/// </summary>
	public ChackerAnchor m_Anchor;

    protected float m_HeightMin;
    protected float m_HeightMax;

	// Use this for initialization
	protected void Start ()
	{
        InitializeInteractiveObject();
        m_EndingZone = transform.parent.FindChild("Ending Zone");

        // Anchors sit either two or three levels below their ChackerAnchorSet; whether the
        // grandparent has a HeightMin child decides which level supplies the markers and the
        // facing.
        if (transform.parent.parent.FindChild("HeightMin") != null)
        {
            m_HeightMin = transform.parent.parent.FindChild("HeightMin").position.y;
            m_HeightMax = transform.parent.parent.FindChild("HeightMax").position.y;
            m_WallToTheRight = transform.parent.parent.GetComponent<ChackerAnchorSet>().GetFacingRight();
        }
        else 
        {
            m_HeightMin = transform.parent.parent.parent.FindChild("HeightMin").position.y;
            m_HeightMax = transform.parent.parent.parent.FindChild("HeightMax").position.y;
            m_WallToTheRight = transform.parent.parent.parent.GetComponent<ChackerAnchorSet>().GetFacingRight();
        }
	}

    protected override bool IsCompatible(Character character)
    {
        return character is Chacker;
    }

    protected override bool HasNeededTools(Character character)
    {
        // Only checks the game's inventory for the CAT_PAW; the character argument plays no part.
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

        // First call: send the Chacker here, walking until it collides and then breaking the wall,
        // and reset the timer for the next phase.
        if (chacker.IsWaitingForOrder())
        {
            chacker.OnDoubleClick(transform.position);
            chacker.SetCurrentMovement(CharacterControl.Movement.WALK_UNTIL_COLLISION);
            chacker.SetNextMovement(CharacterControl.Movement.BREAK_WALL);
            m_TimerCurrent = 0;
        }
        else if (chacker.GetCurrentMovement() == CharacterControl.Movement.BREAK_WALL)
        {
            // Zero marks the first call of the break phase, when the timer is shown and the
            // CAT_PAW is used once.
            if (m_TimerCurrent == 0)
            {
                character.ShowTimer();
                Singleton<GameManager>.Instance.UseTool(Core.Instance.GetItem(Core.ItemType.CAT_PAW));
            }

            // Progress accumulates Time.deltaTime per call. For example, with m_TimerMax 1.5 and
            // calls 0.02 s apart, the break finishes on about the 75th call.
            m_TimerCurrent += Time.deltaTime;
            if (m_TimerCurrent < m_TimerMax)
            {
                character.UpdateTimer(m_TimerCurrent, m_TimerMax);
            }
            else
            {
                chacker.SetCurrentMovement(CharacterControl.Movement.IDLE);
                // A Chacker already climbing is dropped at the paired anchor's Ending Zone.
                // Otherwise it starts climbing toward the paired anchor within the set's height
                // range, on the wall side read in Start.
                if (chacker.IsClimbing())
                {
                    chacker.StopClimbing(m_Anchor.EndingZone());
                }
                else
                {
                    chacker.StartClimbing(m_WallToTheRight, m_Anchor.transform.position, m_HeightMin, m_HeightMax);
                }
                return false;
            }
        }
        // True also covers a Chacker that is neither waiting for an order nor breaking a wall;
        // nothing changes then.
        return true;
    }

    public Vector2 EndingZone()
    {
        return m_EndingZone.position;
    }

	public override void SetActive(bool state) {
		m_IsActive = state;
		
		// Activation
		if (state) {
			// Switching the collider off before on, even when it was on already, makes the physics
			// engine drop and then register its current contacts again.
			this.collider2D.enabled = false;
			this.collider2D.enabled = true;
		}
		// Deactivation
		else {
			this.collider2D.enabled = false;
		}
	}

	public void ForceOnTriggerEnter2D() {

	}

}
