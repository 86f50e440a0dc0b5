using UnityEngine;

/// <summary>
/// Door passable by the Cameleon (scan, permanent open) or the Engineer (dynamite, door removed).
/// Counts nearby characters and guards to decide when an inactive door opens.
/// </summary>
public class DoorOptical : InteractiveObject
{
	protected bool m_IsOpen;
	protected bool m_IsBroken;

	protected uint m_CloseCharactersCount; 
	protected uint m_CloseGuardsCount;

	protected DoorLight[] m_DoorLight;
	
	protected ParticleSystem m_SmokeEmitter;

	#region MonoBehaviour Functions
	void Awake()
	{
		this.m_CloseCharactersCount = 0;
		this.m_CloseGuardsCount = 0;
		
		CloseMute();
		// Expects exactly two DoorLight siblings; SetActive indexes both.
		m_DoorLight = transform.parent.GetComponentsInChildren<DoorLight>();
		if (m_DoorLight.Length != 2)
		{
			Debug.LogError("[DoorOptical] Can't find the DoorLight");
		}

		// CloseMute runs first so no closing sound plays at load.
		SetActive(m_IsActive);
		m_SmokeEmitter = transform.parent.FindChild("Smoke").particleSystem;
	}
	#endregion

	protected override bool IsCompatible(Character character)
	{
		return character is Cameleon || character is Engineer;
	}

	protected override bool HasNeededTools(Character character)
	{
		// Only the Engineer needs dynamite in the inventory.
		return !(character is Engineer) || GameManager.Instance.HasNeededItem(Core.Instance.GetItem(Core.ItemType.DYNAMITE));
	}

	public override Material GetActionIcon(Character character)
	{
		if (character is Cameleon)
		{
			return Core.Instance.GetActionIcon (Core.ActionType.OPTICAL);
		}
		if (character is Engineer)
		{
			return Core.Instance.GetItem(Core.ItemType.DYNAMITE).Icon;
		}
		return null;
	}
	
	public override void UpdateActionIcon(Character character)
	{
		if (character is Cameleon)
		{
			SetActionIcon(Core.Instance.GetActionIcon(Core.ActionType.OPTICAL));
		}
		else if (character is Engineer)
		{
			SetActionIcon(Core.Instance.GetItem(Core.ItemType.DYNAMITE).Icon);
		}
	}

	public override bool Interact(Character character)
	{
		CharacterControl characterCtrl = GetCharacterControl(character);
		if (character is Cameleon)
		{
			if (characterCtrl.IsWaitingForOrder())
			{
				// Going towards door optical
				characterCtrl.OnDoubleClick(transform.position);
			
				// The current movement overrides what OnDoubleClick set, so the Cameleon walks to
				// the door and then starts scanning.
				characterCtrl.SetCurrentMovement(CharacterControl.Movement.WALK_UNTIL_COLLISION);
				characterCtrl.SetNextMovement(CharacterControl.Movement.BREAK_WALL);

				// Reset timer
				m_TimerCurrent = 0f;
			}
			else if (characterCtrl.GetCurrentMovement() == CharacterControl.Movement.BREAK_WALL)
			{
				// Character is currently going towards door optial (with icon & spot)
				// If timer is at 0, it means it's the first time we do the action
				// Set the timer and play the animation
				if (m_TimerCurrent == 0f)
				{
					character.ShowTimer();

					SoundManager.Instance.Play("Sound_DoorOptical_Scanning");

					// Remove action icon
					HideActionIcon();

				}
				// Otherwise, upadte timer for next frames
				m_TimerCurrent += Time.deltaTime;
				// The scan takes m_TimerMax seconds; until then the progress is shown and true
				// keeps the character blocked.
				if (m_TimerCurrent < m_TimerMax)
				{
					character.UpdateTimer(m_TimerCurrent, m_TimerMax);
				}
				// Time's up, end current action and open door
				else
				{
					characterCtrl.SetCurrentMovement(CharacterControl.Movement.IDLE);
					
					// Open Door optical permanantly
					SetActive(false);
					// Inactive plus open: later trigger exits can close it again once nobody is
					// near.
					SetOpen(true);
					
					SoundManager.Instance.Stop("Sound_DoorOptical_Scanning");
					SoundManager.Instance.Play("Sound_DoorOptical_Opened");
	
					// false releases the character once the action is done.
					return false;

				}
			}
		}
		else
		{
			if (characterCtrl.IsWaitingForOrder())
			{
				characterCtrl.SetCurrentMovement(CharacterControl.Movement.BREAK_WALL);
				// Reinitialise the timer
				m_TimerCurrent = 0f;
				
			}
			else if (characterCtrl.GetCurrentMovement() == CharacterControl.Movement.BREAK_WALL)
			{
				// Character is currently going towards door optial (with icon & spot)
				// If timer is at 0, it means it's the first time we do the action
				// Set the timer and play the animation
				if (m_TimerCurrent == 0f)
				{
					character.Trigger("ThrowDynamite");
					character.ShowTimer();
				}
				
				// Otherwise, upadte timer for next frames
				m_TimerCurrent += Time.deltaTime;
				// The dynamite throw has a fixed 0.7 s duration.
				if (m_TimerCurrent < 0.7f)
				{
					character.UpdateTimer(m_TimerCurrent, 0.7f);
				}
				// Time's up, end current action and open door
				else
				{
					character.Trigger("Done");
                    // The explosion raises the alarm.
                    GameManager.Instance.Alarm("the sound of an explosion");
					
					// End current action
					characterCtrl.SetCurrentMovement(CharacterControl.Movement.IDLE);
					// Open Dook optical permanantly
					SetActive(false);
					foreach (DoorLight light in m_DoorLight)
					{
						light.Hide();
					}
					// What is left of it stays open for good.
					m_IsOpen = true;
					m_IsBroken = true;
					// Update inventory
					GameManager.Instance.UseTool(Core.Instance.GetItem(Core.ItemType.DYNAMITE));

					SoundManager.Instance.Play("Sound_Explosion");
					m_SmokeEmitter.Play();

					// The timer is reset here because FixedUpdate reuses it for the smoke fade.
					m_TimerCurrent = 0f;
					
					return false;
				}
			}
		}
		// Keep character blocked during action
		return true;
	}
	
	protected override void OnTriggerEnterCustom(Character character)
	{
		// Increment characters count
		++m_CloseCharactersCount;
		// Only an inactive door opens for characters, and only on the first arrival.
		if (this.m_IsActive == false && this.m_CloseCharactersCount == 1)
		{
			// Open the door
			SetOpen(true);
		}
	}

	protected override void OnTriggerEnterGuard(GuardControl guardcontrol)
	{
		GuardOpenDoor();
	}

	protected override void OnTriggerEnterRepairer(Repairer repairer)
	{
		GuardOpenDoor();
	}

    protected override void OnTriggerExitCustom(Character character)
    {
        // Decrease characters count
        // Counts are unsigned; an exit without a matching enter would wrap around.
        --m_CloseCharactersCount;
        if (this.m_IsActive == false)
        {
            // If no more characters around, close the door
            if (this.m_CloseCharactersCount == 0 && m_CloseGuardsCount == 0)
            {
                SetOpen(false);
            }
        }
    }

	protected override void OnTriggerExitGuard(GuardControl guardcontrol)
	{
		GuardCloseDoor();
	}

	protected override void OnTriggerExitRepairer(Repairer repairer)
	{
		GuardCloseDoor();
	}

	protected void GuardOpenDoor()
	{
		++m_CloseGuardsCount;
		// Guards and repairers open the door whatever its active state.
		SetOpen(true);
	}

	protected void GuardCloseDoor()
	{
		--m_CloseGuardsCount;
		if (this.m_CloseGuardsCount == 0 && m_CloseCharactersCount == 0)
		{
			SetOpen(false);
		}
	}

	/// <summary>
	/// Permet d'ouvrir une porte, c'est à dire directement changer les UV des vertices du mesh
	/// NOTE: Currently hardcoding values for the doors texture -> 2 colors (black / green)
	/// </summary>
	public void Open()
	{
		// .mesh makes a per-object copy, so changing UVs affects only this door.
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		Vector2[] uvs = mesh.uv;

		// Open uses the right half of the texture (u 0.51 to 1), Close the left half (0 to 0.49).
		uvs[0] = new Vector2(0.51f, 0f);
		uvs[1] = new Vector2(1.00f, 1.00f);
		uvs[2] = new Vector2(1.00f, 0f);
		uvs[3] = new Vector2(0.51f, 1.00f);

		mesh.uv = uvs;
		// Disabling the collider lets characters pass through.
		GetComponent<BoxCollider2D>().enabled = false;

		SoundManager.Instance.Play("Sound_Door_Opening");
	}


	/// <summary>
	/// Permet de fermer une porte
	/// </summary>
	public void Close()
	{
		Mesh mesh = GetComponent<MeshFilter>().mesh; //Doesnt work with sharedMesh - See Unity doc
		Vector2[] uvs = mesh.uv;
		
		uvs[0] = new Vector2(0f, 0f);
		uvs[1] = new Vector2(0.49f, 1.00f);
		uvs[2] = new Vector2(0.49f, 0f);
		uvs[3] = new Vector2(0f, 1.00f);

		mesh.uv = uvs;
		GetComponent<BoxCollider2D>().enabled = true;
		SoundManager.Instance.Play("Sound_Door_Closing");
	}

	/// <summary>
	/// Same as Close without the sound, for setup.
	/// </summary>
	public void CloseMute()
	{
		Mesh mesh = GetComponent<MeshFilter>().mesh; //Doesnt work with sharedMesh - See Unity doc
		Vector2[] uvs = mesh.uv;
		
		uvs[0] = new Vector2(0f, 0f);
		uvs[1] = new Vector2(0.49f, 1.00f);
		uvs[2] = new Vector2(0.49f, 0f);
		uvs[3] = new Vector2(0f, 1.00f);


		mesh.uv = uvs;
		GetComponent<BoxCollider2D>().enabled = true;
	}

	public bool IsOpen
	{
		set
		{
			// This setter does not update the door lights; SetOpen does.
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
		
		get
		{
			return m_IsOpen;
		}
	}

	public override bool IsOpaque()
	{
		return !m_IsOpen;
	}

	public override void SetActive(bool state)
	{
		m_IsActive = state;
        this.m_DoorLight[0].SetActive(state);
        this.m_DoorLight[1].SetActive(state);
	}

	protected void SetOpen(bool state)
	{
		// A blown door neither opens nor closes again.
		if (state != m_IsOpen && !m_IsBroken)
		{
			m_IsOpen = state;
			m_DoorLight[0].SetOpen(state);
			m_DoorLight[1].SetOpen(state);
			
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

	protected override void FixedUpdate()
	{
        UpdateActionIconScale();
        // After an explosion the door fades out over 0.5 s, then its renderer and collider are
        // turned off.
        if (GameManager.Instance.IsRunning() && m_SmokeEmitter.isPlaying)
		{
			float timeToRemove = 0.5f;
			m_TimerCurrent += Time.deltaTime;
			var c = renderer.material.color;
			c.a = 1f - Mathf.Min(1f, m_TimerCurrent / timeToRemove);
			renderer.material.color = c;
			if (m_TimerCurrent > timeToRemove)
			{
				renderer.enabled = false;
				GetComponent<BoxCollider2D>().enabled = false;
			}
		}
	}

	public override void StopSounds()
	{
		SoundManager.Instance.Stop("Sound_DoorOptical_Scanning");
	}
}
