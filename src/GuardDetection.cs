using UnityEngine;

/// <summary>
/// Detection field of a guard, a scarecrow or a repairer: a trigger that reports a visible
/// character inside it to its owner.
/// </summary>
public class GuardDetection : BaseClass
{
	protected GuardControl m_GuardControl;
	protected ScarecrowControl m_ScarecrowControl;
	protected Repairer m_Repairer;

	// Set here rather than in Awake: a repairer's field can be switched before it is first
	// activated.
	protected bool m_IsActive = true;
	protected bool m_IsNeutralized = false;

	#region MonoBehaviour methods

	/// <summary>
	/// The owner is the parent (field under the sprite) or one of its children (field under the
	/// holder).
	/// </summary>
	private void Awake()
	{
		m_GuardControl = transform.parent.GetComponentInChildren<GuardControl>();
		m_ScarecrowControl = transform.parent.GetComponentInChildren<ScarecrowControl>();
		m_Repairer = transform.parent.GetComponentInChildren<Repairer>();
		if (!m_GuardControl && !m_ScarecrowControl && !m_Repairer)
		{
			Debug.LogError("[GuardDetection] Can't find the guard, scarecrow or repairer of this field.");
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		TryToDetectPlayer(other);
	}

	/// <summary>
	/// Checked every physics step too, so a character who leaves a lift or loses the disguise
	/// inside the field is seen.
	/// </summary>
	private void OnTriggerStay2D(Collider2D other)
	{
		TryToDetectPlayer(other);
	}

	#endregion

	protected void TryToDetectPlayer(Collider2D other)
	{
		// Only while the heist runs: the first report switches the game to DETECTED, so a
		// character is reported once.
		if (!m_IsActive || m_IsNeutralized || !Singleton<GameManager>.Instance.IsRunning())
		{
			return;
		}

		// The Character may be on a child of the colliding object, so children are searched.
		Character character = other.gameObject.GetComponentInChildren<Character>();
		if (character && !character.IsHiddenByDoor && !character.IsHidden())
		{
			// A cameleon is only caught when not disguised.
			Cameleon cameleon = character as Cameleon;
			if (cameleon && cameleon.IsDisguised())
			{
				return;
			}

			Vector3 target = character.transform.position;
			if (m_GuardControl)
			{
				m_GuardControl.OnDetected(target);
			}
			else if (m_ScarecrowControl)
			{
				m_ScarecrowControl.OnDetected(target);
			}
			else if (m_Repairer)
			{
				m_Repairer.OnDetected(target);
			}
		}
	}

	public void Activate()
	{
		m_IsActive = true;
	}

	public void Deactivate()
	{
		m_IsActive = false;
	}

	/// <summary>
	/// Asleep after a donut: the field sees nothing from then on, even if activated again.
	/// </summary>
	public void Neutralize()
	{
		m_IsNeutralized = true;
	}
}
