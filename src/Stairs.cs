/*
 * Runs a paired stairs door. Each Stairs finds its one partner under the same grandparent. A
 * character or repairer who uses one is moved to the partner's position in timed steps, driven by
 * repeated Interact calls that return false when a step ends and true while it is still running.
 * m_TimerCurrent carries progress between those calls. The door's look changes by rewriting mesh
 * UVs through IsOpen, and the trigger count closes the door once the last nearby character leaves.
 */
using UnityEngine;

public class Stairs : InteractiveObject
{
	protected Lift m_StairsGroup;
	protected bool m_IsOpen;
	/// <summary>
	/// Number of characters currently inside this stairs' trigger; raised on enter and lowered on
	/// exit.
	/// </summary>
	protected uint m_CloseCharactersCount;
	protected Stairs m_OtherStairs;
	/// <summary>
	/// True when this stairs sits higher than its partner; it picks the down icon instead of the up
	/// icon.
	/// </summary>
	protected bool m_IsUp;
	protected float m_CharacterDepthBackup;

	// Use this for initialization
	void Awake ()
	{
		// Find OtherStairs in the parent
		Stairs[] otherStairs = transform.parent.parent.GetComponentsInChildren<Stairs>();
		if (otherStairs.Length != 2)
		{
			Debug.LogError("[Stairs] The parent of this gameobject must exactly contain two child with a 'Stairs' script on each.");
		}
		else
		{
			if (otherStairs[0] == this)
			{
				m_OtherStairs = otherStairs[1];
			}
			else
			{
				m_OtherStairs = otherStairs[0];
			}

			// Equal heights give false, so both stairs of such a pair would show the up icon.
			m_IsUp = transform.position.y > m_OtherStairs.transform.position.y;
		}

		m_CloseCharactersCount = 0u;

		// Starts with the closed UVs while m_IsOpen is still false, so the first IsOpen = true
		// really switches to the open look.
		Close();
	}

	protected override bool IsCompatible(Character character)
	{
		// Only a climbing Chacker is refused; every other character is accepted.
		if (character as Chacker)
		{
			ChackerControl chackerControl = character.transform.GetComponent<ChackerControl>();
			if (chackerControl.IsClimbing())
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		return true;
	}

	protected override bool HasNeededTools(Character character)
	{
	 return true;
	}

	public override Material GetActionIcon(Character character)
	{
		if (m_IsUp)
		{
			return Core.Instance.GetActionIcon(Core.ActionType.STAIRS_DOWN);
		}
		else
		{
		 return Core.Instance.GetActionIcon(Core.ActionType.STAIRS_UP);
		}
	}

	public override void UpdateActionIcon(Character character)
	{
		if (m_IsUp)
		{
			SetActionIcon(Core.Instance.GetActionIcon(Core.ActionType.STAIRS_DOWN));
		}
		else
		{
			SetActionIcon(Core.Instance.GetActionIcon(Core.ActionType.STAIRS_UP));
		}
	}

	public override bool Interact(Character character)
	{
		CharacterControl characterControl = GetCharacterControl(character);

		// First phase: walk toward the stairs and queue STAIRS_IN for when the walk ends by
		// collision.
		if (characterControl.IsWaitingForOrder())
		{
			characterControl.OnDoubleClick(transform.parent.position);
			characterControl.SetLastInteractionPosition(transform.position);
			characterControl.SetCurrentMovement(CharacterControl.Movement.WALK_UNTIL_COLLISION);
			characterControl.SetNextMovement(CharacterControl.Movement.STAIRS_IN);
			m_TimerCurrent = 0.0f;
		}
		else if (characterControl.GetCurrentMovement() == CharacterControl.Movement.STAIRS_IN)
		{
			// A zero timer marks the first call of this phase, so the door opens and GoIn fires
			// only once.
			if (m_TimerCurrent == 0.0f)
			{
				IsOpen = true;
				character.Animator.SetBool("Sneaking", false);
				character.Trigger("GoIn");
			} 
			
			m_TimerCurrent += Time.deltaTime;

			if (m_TimerCurrent >= 0.2f)
			{
				IsOpen = false;
				characterControl.SetCurrentMovement(CharacterControl.Movement.STAIRS_OUT);
				character.Trigger("GoOut");

				// The partner's timer is reset because the partner becomes the selected object
				// below and handles the STAIRS_OUT phase.
				m_OtherStairs.TimerCurrent = 0.0f;

				// Store the position of character (NextPosition will be the end position of the path)
				Vector3 DesiredCharacterPosition = m_OtherStairs.transform.parent.position - new Vector3(0.0f, 1.0f, 0.0f) * m_OtherStairs.transform.localScale.y * 0.55f;

				m_CharacterDepthBackup = character.transform.parent.position.z;
				// Example: partner parent at y = 10 with partner scale y = 2 gives y = 10 − 2 ×
				// 0.55 = 8.9, with z set 0.1 beyond the partner parent's z.
				character.transform.parent.position = new Vector3 (DesiredCharacterPosition.x, DesiredCharacterPosition.y, m_OtherStairs.transform.parent.position.z + 0.1f);
				character.SelectedInteractiveObject = m_OtherStairs;

				m_TimerCurrent = 0.0f;

				return false;
			}
		}
		else if (characterControl.GetCurrentMovement() == CharacterControl.Movement.STAIRS_OUT)
		{
			m_TimerCurrent += Time.deltaTime;

			// Between 0.2 s and 0.6 s the door stays open and the depth returns to the character's
			// DepthBackUp. The finishing branch below is therefore reached only from 0.6 s on.
			if (m_TimerCurrent >= 0.2f && m_TimerCurrent < 0.6f)
			{
				IsOpen = true;
				character.transform.parent.position = new Vector3 (character.transform.parent.position.x, character.transform.parent.position.y, character.DepthBackUp);
			}
			else if (m_TimerCurrent >= 0.4f)
			{
				IsOpen = false;
				character.Trigger("Done");
				characterControl.SetCurrentMovement(CharacterControl.Movement.IDLE);
				m_TimerCurrent = 0.0f;

				return false;
			}
		}

		return true;
	}

	public override bool Interact(Repairer repairer)
	{
		// Any state other than IN_LIFT counts as entering. The entering half takes 0.5 s, and the
		// leaving half ends at 1.0 s.
		if (repairer.StateCurrent != Repairer.State.IN_LIFT)
		{
			if (m_TimerCurrent == 0.0f)
			{
				IsOpen = true;
				repairer.Animator.SetBool("GoIn", true);
			} 
			
			m_TimerCurrent += Time.deltaTime;

			if (m_TimerCurrent >= 0.5f)
			{
				IsOpen = false;
				repairer.Animator.SetBool("GoIn", false);
				repairer.Animator.SetBool("GoOut", true);

				m_OtherStairs.TimerCurrent = 0.0f;

				// Store the position of character (NextPosition will be the end position of the path)
				Vector3 DesiredCharacterPosition = m_OtherStairs.transform.parent.position - new Vector3(0.0f, 1.0f, 0.0f) * m_OtherStairs.transform.localScale.y * 0.55f;

				m_CharacterDepthBackup = repairer.transform.parent.position.z;
				// The repairer takes the partner-based position as is, including its z. NextTarget
				// is called at the end of each half.
				repairer.transform.parent.position = DesiredCharacterPosition;

				repairer.NextTarget ();

				m_TimerCurrent = 0.0f;

				return false;
			}
		}
		else
		{
			m_TimerCurrent += Time.deltaTime;

			if (m_TimerCurrent >= 0.5f && m_TimerCurrent < 1.0f)
			{
				IsOpen = true;
				// Restores the depth saved in this instance's m_CharacterDepthBackup.
				repairer.transform.parent.position = new Vector3 (repairer.transform.parent.position.x, repairer.transform.parent.position.y, m_CharacterDepthBackup);
			}
			else if (m_TimerCurrent >= 1.0f)
			{
				IsOpen = false;
				repairer.Animator.SetBool("GoOut", false);

				repairer.NextTarget ();

				m_TimerCurrent = 0.0f;

				return false;
			}
		}
		
		return true;
	}

	protected override void OnTriggerEnterCustom(Character character)
	{
		m_CloseCharactersCount++;
	}

	protected override void OnTriggerExitCustom(Character character)
	{
		// Closes the door only when the count is back to zero, so it stays open while anyone is
		// still near.
		m_CloseCharactersCount--;
		if (0 == m_CloseCharactersCount)
		{
			IsOpen = false;
		}
	}
	
	public void Open()
	{
		// Open shows the right part of the texture (u from 0.51 to 1) and Close the left part (u
		// from 0 to 0.49). The mesh must have at least four UVs for the indices used.
		Mesh mesh = this.GetComponent<MeshFilter>().mesh;
		Vector2[] uvs = mesh.uv;
		uvs[0] = new Vector2(0.51f, 0.0f);
		uvs[1] = new Vector2(1.0f, 1.0f);
		uvs[2] = new Vector2(1.0f, 0.0f);
		uvs[3] = new Vector2(0.51f, 1.0f);
		mesh.uv = uvs;
	}
	
	public void Close()
	{
		Mesh mesh = this.GetComponent<MeshFilter>().mesh;
		Vector2[] uvs = mesh.uv;
		uvs[0] = new Vector2(0.0f, 0.0f);
		uvs[1] = new Vector2(0.49f, 1.0f);
		uvs[2] = new Vector2(0.49f, 0.0f);
		uvs[3] = new Vector2(0.0f, 1.0f);
		mesh.uv = uvs;
	}

	public bool IsOpen
	{
		get { return m_IsOpen; }
		set 
		{
			// Rewrites the UVs only on a real change, so setting the same value every frame does
			// no mesh work.
			if (value != m_IsOpen)
			{
				m_IsOpen = value;
				if (m_IsOpen)
				{
					Open();
				}
				else
				{
					Close();
				}
			}
		}
	}

	public Stairs OtherStairs
	{
		get { return m_OtherStairs; }
	}

	public override bool IsCancellable()
	{
		return false;
	}
};
