using UnityEngine;

/// <summary>
/// A door whose state is toggled by a remote controller; only an Engineer can blow it open with
/// dynamite.
/// </summary>
public class Door_Remote : Controllable 
{
	protected bool m_IsOpen;
	protected bool m_IsBroken;

	/// <summary>
	/// Count of characters inside the trigger; the door stays open while this or the guard count is
	/// above zero.
	/// </summary>
	protected int m_CloseCharactersCount;
	/// <summary>
	/// Unsigned, so an exit without a matching enter wraps to a large value instead of going
	/// negative, and the door then never closes.
	/// </summary>
	protected uint m_CloseGuardsCount;

	protected Mesh m_Light;

	/// <summary>
	/// The smoke emitter used when breaking the door.
	/// </summary>
	protected ParticleSystem m_SmokeEmitter;

	/// <summary>
	/// This door light.
	/// </summary>
	protected DoorLight m_DoorLight;

	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	private void Awake()
	{
		// Takes the instance mesh of the sibling light so that UV edits touch only this door's
		// light.
		m_Light = transform.parent.FindChild ("Door_Light").GetComponent<MeshFilter>().mesh;
		
		m_CloseCharactersCount = 0;

		m_DoorLight = transform.parent.GetComponentInChildren<DoorLight>();
		if(!m_DoorLight) {
			Debug.LogError("[DoorRemote] Can't find the DoorLight");
		}
		
		// Pushes the serialized active state to the door light before the first frame.
		SetActive (m_IsActive);
		
		//Force to refresh
		SetActive (m_IsActive);
		
		//Close the door
		Close();

		// Retrieve the smoke.
		m_SmokeEmitter = transform.parent.FindChild("Smoke").particleSystem;
	}

	/// <summary>
	/// Start is called just before any of the Update methods is called the first time.
	/// </summary>
	private void Start()
	{
		// Runs in Start rather than Awake, so the base setup and subscription happen after every
		// object's Awake.
		InitializeInteractiveObject();
		Subscribe();
	}
	
	/// <summary>
	/// Determines whether the interactive object is compatible with the specified character.
	/// </summary>
	/// <returns><c>true</c> if the interactive object is compatible with the specified character; otherwise, <c>false</c>.</returns>
	/// <param name="character">Character.</param>
	protected override bool IsCompatible(Character character) 
	{
		return character is Engineer;
	}
	
	/// <summary>
	/// Determines whether the specified character has the needed tools.
	/// </summary>
	/// <returns><c>true</c> if the specified character has needed tools; otherwise, <c>false</c>.</returns>
	/// <param name="character">Character.</param>
	protected override bool HasNeededTools(Character character) 
	{
		// Any Engineer qualifies as long as the shared inventory holds dynamite; the character
		// itself is not checked.
		return Singleton<GameManager>.Instance.HasNeededItem(Core.Instance.GetItem(Core.ItemType.DYNAMITE));
	}

	public override Material GetActionIcon (Character character)
	{
		return Core.Instance.GetItem(Core.ItemType.DYNAMITE).Icon;
	}

	public override void UpdateActionIcon (Character character) 
	{
		SetActionIcon (Core.Instance.GetItem(Core.ItemType.DYNAMITE).Icon);
	}

	/// <summary>
	/// Interact the specified character and return true if we can call this function again.
	/// </summary>
	/// <returns><c>true</c>, if alredy interaction, <c>false</c> otherwise.</returns>
	/// <param name="character">Character.</param>
	public override bool Interact(Character character)
	{
		// Called again each frame while it returns true; the first call arms the action and later
		// calls advance the fuse timer.
		CharacterControl characterControl = GetCharacterControl(character);
		
		if(characterControl.IsWaitingForOrder()) {
			characterControl.SetCurrentMovement(CharacterControl.Movement.BREAK_WALL);
			m_TimerCurrent = 0f;
		} else if(characterControl.GetCurrentMovement() == CharacterControl.Movement.BREAK_WALL) {
			// A timer of exactly zero marks the first frame of the throw, so the animation and
			// timer start only once.
			if(m_TimerCurrent == 0f) {
				character.Trigger("ThrowDynamite");
				character.ShowTimer();
			}
			
			m_TimerCurrent += Time.deltaTime;
			// The fuse lasts a fixed 0.7 seconds, for example about 42 frames at 60 per second.
			if(m_TimerCurrent < 0.7f) {
				character.UpdateTimer(m_TimerCurrent, 0.7f);
			} else {
				character.Trigger("Done");
				
				Singleton<GameManager>.Instance.Alarm("the sound of an explosion");
				
				characterControl.SetCurrentMovement(CharacterControl.Movement.IDLE);
				
				// Deactivating the door stops remote toggling and lets nearby characters open the
				// frame.
				IsActive = false;
				// What is left of it stays open for good.
				m_IsOpen = true;
				m_IsBroken = true;
				Singleton<GameManager>.Instance.UseTool(Core.Instance.GetItem(Core.ItemType.DYNAMITE));
				
				// Play the explosion sound.
				Singleton<SoundManager>.Instance.Play("Sound_Explosion");
				
				// Play the smoke emitter.
				m_SmokeEmitter.Play();
				
				// Stops further controller triggers from reaching a destroyed door.
				Unsubscribe();
				
				// Reset to zero because FixedUpdate reuses this timer to drive the smoke fade.
				m_TimerCurrent = 0f;
				
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Raises the trigger enter custom event.
	/// </summary>
	/// <param name="character">Character.</param>
	protected override void OnTriggerEnterCustom(Character character)
	{
		m_CloseCharactersCount++;
		// A character opens the door only while it is not remotely locked; guards ignore the lock.
		if (m_CloseCharactersCount > 0 && !m_IsActive)
			IsOpen = true;
	}

	/// <summary>
	/// Raises the trigger enter repairer event.
	/// </summary>
	/// <param name="repairer">Repairer.</param>
	protected override void OnTriggerEnterRepairer(Repairer repairer)
	{
		GuardOpenDoor ();
	}

	/// <summary>
	/// Raises the trigger enter guard event.
	/// </summary>
	/// <param name="guardcontrol">Guardcontrol.</param>
	protected override void OnTriggerEnterGuard(GuardControl guardcontrol)
	{
		GuardOpenDoor ();
	}
	
	/// <summary>
	/// Raises the trigger exit custom event.
	/// </summary>
	/// <param name="character">Character.</param>
	protected override void OnTriggerExitCustom(Character character)
	{
		// The door closes only when no character and no guard remain inside the trigger.
		m_CloseCharactersCount--;
		
		if (m_CloseCharactersCount == 0 && m_CloseGuardsCount == 0)
			IsOpen = false;
	}

	/// <summary>
	/// Raises the trigger exit repairer event.
	/// </summary>
	/// <param name="repairer">Repairer.</param>
	protected override void OnTriggerExitRepairer(Repairer repairer)
	{
		GuardCloseDoor ();
	}

	/// <summary>
	/// Raises the trigger exit guard event.
	/// </summary>
	/// <param name="guardcontrol">Guardcontrol.</param>
	protected override void OnTriggerExitGuard(GuardControl guardcontrol)
	{
		GuardCloseDoor ();
	}

	/// <summary>
	/// Guards open the door.
	/// </summary>
	protected void GuardOpenDoor()
	{
		m_CloseGuardsCount++;
		IsOpen = true;
	}

	/// <summary>
	/// Guards close the door.
	/// </summary>
	protected void GuardCloseDoor()
	{
		m_CloseGuardsCount--;
		
		if (m_CloseGuardsCount == 0 && m_CloseCharactersCount == 0)
			IsOpen = false;
	}

	/// <summary>
	/// Raises the controller trigger event.
	/// </summary>
	public override void OnControllerTrigger()
	{
		// Each controller trigger flips the lock; locking closes the door at once.
		IsActive = !IsActive;
		Singleton<SoundManager>.Instance.Play("Sound_Electric_Door");

		if (IsActive)
		{
			IsOpen = false;
		} 
		else 
		{
			// On unlock, characters already waiting in the trigger get the door opened without
			// having to re-enter.
			if (m_CloseCharactersCount > 0)
				IsOpen = true;
		}
	}

	/// <summary>
	/// Opens the door.
	/// </summary>
	public void Open()
	{
		Mesh mesh = GetComponent<MeshFilter> ().mesh;
		Vector2[] Uvs = mesh.uv;
		// The left half of the texture (u 0 to 0.49) is the closed frame and the right half (0.51
		// to 1) is the open frame; the small gap keeps the two halves from bleeding into each
		// other.
		Uvs[0] = new Vector2(0.51f, 0f);
		Uvs[1] = new Vector2(1f, 1f);
		Uvs[2] = new Vector2(1f, 0f);
		Uvs[3] = new Vector2(0.51f, 1f);
		
		mesh.uv = Uvs;
		// Turning off the collider is what lets characters walk through.
		GetComponent<BoxCollider2D>().enabled = false;
		
		// Play the opening sound.
		Singleton<SoundManager>.Instance.Play("Sound_Door_Opening");
	}

	/// <summary>
	/// Closes the door.
	/// </summary>
	public void Close()
	{
		Mesh mesh = GetComponent<MeshFilter> ().mesh;
		Vector2[] Uvs = mesh.uv;
		Uvs[0] = new Vector2(0f, 0f);
		Uvs[1] = new Vector2(0.49f, 1f);
		Uvs[2] = new Vector2(0.49f, 0f);
		Uvs[3] = new Vector2(0f, 1f);
		
		mesh.uv = Uvs;
		GetComponent<BoxCollider2D>().enabled = true;
		
		// Play the closing sound.
		Singleton<SoundManager>.Instance.Play("Sound_Door_Closing");
	}

	/// <summary>
	/// Sets the light to green.
	/// </summary>
	public void SetLightToGreen()
	{
		Vector2[] Uvs = m_Light.uv;
		Uvs[0] = new Vector2(0.51f, 0f);
		Uvs[1] = new Vector2(1f, 1f);
		Uvs[2] = new Vector2(1f, 0f);
		Uvs[3] = new Vector2(0.51f, 1f);
		
		m_Light.uv = Uvs;
    }

	/// <summary>
	/// Sets the light to red.
	/// </summary>
	public void SetLightToRed()
	{
		Vector2[] Uvs = m_Light.uv;
		Uvs[0] = new Vector2(0f, 0f);
		Uvs[1] = new Vector2(0.49f, 1f);
		Uvs[2] = new Vector2(0.49f, 0f);
		Uvs[3] = new Vector2(0f, 1f);
		
		m_Light.uv = Uvs;
    }

	/// <summary>
	/// Gets or sets a value indicating whether the door is opened or not.
	/// </summary>
	/// <value><c>true</c> if this instance is open; otherwise, <c>false</c>.</value>
	public bool IsOpen
	{
		get
		{
			return m_IsOpen;
		}
		set
		{
			// Changes only on a real transition, so the sound and mesh update don't repeat while
			// counts change; a blown door neither opens nor closes again.
			if(value != m_IsOpen && !m_IsBroken) 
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

	/// <summary>
	/// Gets or sets a value indicating whether the door is active or not.
	/// </summary>
	/// <value><c>true</c> if this object is active; otherwise, <c>false</c>.</value>
	public bool IsActive
	{
		get
		{
			return m_IsActive;
		}
		set
		{
			if(value != m_IsActive) 
			{
				m_IsActive = value;
				if(m_IsActive)
				{
					// Both branches update the light; only locking also forces the door shut.
					SetActive(m_IsActive);
					Close();
				} else {
					SetActive(m_IsActive);
				}
			}
		}
	}

	/// <summary>
	/// FixedUpdate is called every fixed framerate frame.
	/// </summary>
	protected override void FixedUpdate()
	{
		UpdateActionIconScale();

		// The smoke is used as the marker that the door was blown up, so the fade runs only during
		// the explosion.
		if (Singleton<GameManager>.Instance.IsRunning() &&
			m_SmokeEmitter.isPlaying) {

			float durationOfFade = 0.5f;
			
			m_TimerCurrent += Time.deltaTime;
			Color color = renderer.material.color;
			// Alpha falls linearly over 0.5 seconds, for example 0.25 seconds gives 0.5, and is
			// clamped at 0 after that.
			color.a = 1f - Mathf.Min (1f, m_TimerCurrent / durationOfFade);
			renderer.material.color = color;
			
			if (m_TimerCurrent > durationOfFade) {
				// Really destroy the wall. Now the smoke
				// is over. Destroy the object.
				renderer.enabled = false;
				transform.parent.FindChild("Door_Light").renderer.enabled = false;

				GetComponent<BoxCollider2D>().enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Sets the active.
	/// </summary>
	/// <param name="state">If set to <c>true</c> state.</param>
	public override void SetActive(bool state)
	{
		m_DoorLight.SetActive (state);
	}

	/// <summary>
	/// Indicates if the interactive object is obstructed or not.
	/// </summary>
	/// <returns>True if the object is an obstruction, false otherwise.</returns>
	public override bool IsOpaque() 
	{
		// Closed doors block sight; open or blown ones do not.
		return !m_IsOpen;
	}

	/// <summary>
	/// Stop sounds emitted by this interactive object.
	/// </summary>
	public override void StopSounds()
	{
		// Stop the electric sound.
		Singleton<SoundManager>.Instance.Stop("Sound_Electric_Door");	
	}
}
