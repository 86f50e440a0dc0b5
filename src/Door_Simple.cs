using UnityEngine;

/// <summary>
/// A door a Thief can pick open with a hook or an Engineer can blow up with dynamite.
/// </summary>
public class Door_Simple : InteractiveObject 
{
	protected bool m_IsOpen;
	protected bool m_IsBroken;

	protected uint m_CloseCharactersCount;
	protected uint m_CloseGuardsCount;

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
		m_CloseCharactersCount = 0;
		m_CloseGuardsCount = 0;

		// Closes without sound, so loading a level does not play a closing sound for every door.
		CloseMute();

		m_DoorLight = transform.parent.GetComponentInChildren<DoorLight>();
		if(!m_DoorLight) {
			Debug.LogError("[DoorOptical] Can't find the DoorLight");
		}

		SetActive (m_IsActive);

		// Retrieve the smoke.
		m_SmokeEmitter = transform.parent.FindChild("Smoke").particleSystem;
	}

	/// <summary>
	/// Determines whether the interactive object is compatible with the specified character.
	/// </summary>
	/// <returns><c>true</c> if the interactive object is compatible with the specified character; otherwise, <c>false</c>.</returns>
	/// <param name="character">Character.</param>
	protected override bool IsCompatible(Character character) 
	{
		// Both classes qualify, but each one needs a different tool.
		return character is Thief || character is Engineer;
	}

	/// <summary>
	/// Determines whether the specified character has the needed tools.
	/// </summary>
	/// <returns><c>true</c> if the specified character has needed tools; otherwise, <c>false</c>.</returns>
	/// <param name="character">Character.</param>
	protected override bool HasNeededTools(Character character) 
	{
		if(character is Thief) {
			return Singleton<GameManager>.Instance.HasNeededItem(Core.Instance.GetItem(Core.ItemType.LOCK_PICKING_HOOK));
		} else if (character is Engineer) {
			return Singleton<GameManager>.Instance.HasNeededItem(Core.Instance.GetItem(Core.ItemType.DYNAMITE));
		} else return false;
	}

	public override Material GetActionIcon (Character character) 
	{
		if(character is Thief) {
			return Core.Instance.GetItem(Core.ItemType.LOCK_PICKING_HOOK).Icon;
		} else if (character is Engineer) {
			return Core.Instance.GetItem(Core.ItemType.DYNAMITE).Icon;
		} else return null;
	}
	
	public override void UpdateActionIcon (Character character) 
	{
		if(character is Thief) {
			SetActionIcon (Core.Instance.GetItem(Core.ItemType.LOCK_PICKING_HOOK).Icon);
		} else if (character is Engineer) {
			SetActionIcon (Core.Instance.GetItem(Core.ItemType.DYNAMITE).Icon);
		}
	}

	/// <summary>
	/// Interact the specified character and return true if we can call this function again.
	/// </summary>
	/// <returns><c>true</c>, if already interaction, <c>false</c> otherwise.</returns>
	/// <param name="character">Character.</param>
	public override bool Interact(Character character)
	{
		CharacterControl characterControl = GetCharacterControl(character);

		if(character is Thief) {
			// The Thief first walks up to the door until it collides, then switches to the picking
			// movement.
			if(characterControl.IsWaitingForOrder()) {
				characterControl.OnDoubleClick(transform.position);
				characterControl.SetCurrentMovement(CharacterControl.Movement.WALK_UNTIL_COLLISION);
				characterControl.SetNextMovement(CharacterControl.Movement.BREAK_WALL);
				
				m_TimerCurrent = 0f;
			} else if(characterControl.GetCurrentMovement() == CharacterControl.Movement.BREAK_WALL) {
				if(m_TimerCurrent == 0f) {
					character.ShowTimer();
					
					character.Trigger("PickDoor");
					
					// Play the sound of lockpicking.
					Singleton<SoundManager>.Instance.Play("Sound_Lockpicking_Loop");
					
					// Hide action icon when playing lockpicking animation.
					HideActionIcon();
				}
				
				m_TimerCurrent += Time.deltaTime;
				// Picking time comes from m_TimerMax, unlike the fixed 0.7 second fuse for
				// dynamite.
				if(m_TimerCurrent < m_TimerMax) {
					character.UpdateTimer(m_TimerCurrent, m_TimerMax);
				} else {
					characterControl.SetCurrentMovement(CharacterControl.Movement.IDLE);
					
					character.Trigger("OpenDoor");
					
					// Stop the lockpicking sound loop and
					// play the endgame one.
					Singleton<SoundManager>.Instance.Stop("Sound_Lockpicking_Loop");
					Singleton<SoundManager>.Instance.Play("Sound_Lockpicking_End");		
					
					Singleton<GameManager>.Instance.UseTool(Core.Instance.GetItem(Core.ItemType.LOCK_PICKING_HOOK));
					
					// Deactivating the door first means characters can later reopen it just by
					// walking up.
					SetActive (false);
					SetOpen (true);
					
					return false;
				}
			}
		} else {
			if(characterControl.IsWaitingForOrder()) {
				characterControl.SetCurrentMovement(CharacterControl.Movement.BREAK_WALL);
				m_TimerCurrent = 0f;
			} else if(characterControl.GetCurrentMovement() == CharacterControl.Movement.BREAK_WALL) {
				if(m_TimerCurrent == 0f) {
					character.Trigger("ThrowDynamite");
					character.ShowTimer();
				}
				
				m_TimerCurrent += Time.deltaTime;
				if(m_TimerCurrent < 0.7f) {
					character.UpdateTimer(m_TimerCurrent, 0.7f );
				} else {
					character.Trigger("Done");
					
					Singleton<GameManager>.Instance.Alarm("the sound of an explosion");

					characterControl.SetCurrentMovement(CharacterControl.Movement.IDLE);
					
					SetActive(false);
					// A blown door loses its light completely, whereas a picked door keeps it.
					m_DoorLight.Hide();
					// What is left of it stays open for good.
					m_IsOpen = true;
					m_IsBroken = true;

					Singleton<GameManager>.Instance.UseTool(Core.Instance.GetItem(Core.ItemType.DYNAMITE));

					// Play the explosion sound.
					Singleton<SoundManager>.Instance.Play("Sound_Explosion");

					// Play the smoke emitter.
					m_SmokeEmitter.Play();

					// Reset so the FixedUpdate smoke fade starts from zero.
					m_TimerCurrent = 0f;
					
					return false;
				}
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
		// While active (locked), only guards and repairers can open the door.
		if (m_CloseCharactersCount > 0 && !m_IsActive)
			SetOpen (true);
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
	/// Raises the trigger enter repairer event.
	/// </summary>
	/// <param name="repairer">Repairer.</param>
	protected override void OnTriggerEnterRepairer(Repairer repairer)
	{
		GuardOpenDoor ();
	}

	/// <summary>
	/// Raises the trigger exit custom event.
	/// </summary>
	/// <param name="character">Character.</param>
	protected override void OnTriggerExitCustom(Character character)
	{
		m_CloseCharactersCount--;
		
		if (m_CloseCharactersCount == 0  && m_CloseGuardsCount == 0)
			SetOpen(false);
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
	/// Raises the trigger exit repairer event.
	/// </summary>
	/// <param name="repairer">Repairer.</param>
	protected override void OnTriggerExitRepairer(Repairer repairer)
	{
		GuardCloseDoor ();
	}

	/// <summary>
	/// Guards open the door.
	/// </summary>
	protected void GuardOpenDoor()
	{
		m_CloseGuardsCount++;
		SetOpen (true);
	}

	/// <summary>
	/// Guards close the door.
	/// </summary>
	protected void GuardCloseDoor()
	{
		// Unsigned counter: an unmatched exit would wrap and keep the door open for good.
		m_CloseGuardsCount--;
		
		if (m_CloseGuardsCount == 0 && m_CloseCharactersCount == 0)
			SetOpen(false);
	}

	/// <summary>
	/// Opens the door.
	/// </summary>
	public void Open()
	{
		Debug.Log ("Opening Simple Door");
		Mesh mesh = GetComponent<MeshFilter> ().mesh;
		Vector2[] Uvs = mesh.uv;
		Uvs[0] = new Vector2(0.51f, 0f);
		Uvs[1] = new Vector2(1f, 1f);
		Uvs[2] = new Vector2(1f, 0f);
		Uvs[3] = new Vector2(0.51f, 1f);
		
		mesh.uv = Uvs;
		GetComponent<BoxCollider2D>().enabled = false;

		// Play the opening sound.
		Singleton<SoundManager>.Instance.Play("Sound_Door_Opening");
	}

	/// <summary>
	/// Closes the door.
	/// </summary>
	public void Close()
	{
		Debug.Log ("Closing Simple Door");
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

	public void CloseMute() {
		Debug.Log ("Closing Simple Door");
		Mesh mesh = GetComponent<MeshFilter> ().mesh;
		Vector2[] Uvs = mesh.uv;
		Uvs[0] = new Vector2(0f, 0f);
		Uvs[1] = new Vector2(0.49f, 1f);
		Uvs[2] = new Vector2(0.49f, 0f);
		Uvs[3] = new Vector2(0f, 1f);
		
		mesh.uv = Uvs;
		GetComponent<BoxCollider2D>().enabled = true;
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
			if(value != m_IsOpen)
			{
				// All state changes go through SetOpen so the light tracks the door.
				SetOpen(value);
			}
		}
	}

	/// <summary>
	/// Indicates if the interactive object is obstructed or not.
	/// </summary>
	/// <returns>True if the object is an obstruction, false otherwise.</returns>
	public override bool IsOpaque() 
	{
		return !m_IsOpen;
	}

	/// <summary>
	/// FixedUpdate is called every fixed framerate frame.
	/// </summary>
	protected override void FixedUpdate()
	{
		UpdateActionIconScale();

		if (Singleton<GameManager>.Instance.IsRunning() &&
			m_SmokeEmitter.isPlaying) {

			float durationOfFade = 0.5f;

			m_TimerCurrent += Time.deltaTime;
			Color color = renderer.material.color;
			color.a = 1f - Mathf.Min (1f, m_TimerCurrent / durationOfFade);
			renderer.material.color = color;

			if (m_TimerCurrent > durationOfFade) {
				// Really destroy the wall. Now the smoke
				// is over. Destroy the object.
				renderer.enabled = false;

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
		// Unlike Door_Remote, this method also stores the flag itself.
		m_IsActive = state;

		m_DoorLight.SetActive (state);
	}

	/// <summary>
	/// Sets the open.
	/// </summary>
	/// <param name="state">If set to <c>true</c> state.</param>
	protected void SetOpen(bool state)
	{
		// Ignoring repeat requests avoids replaying sounds while the counts change; a blown door
		// neither opens nor closes again.
		if (state == m_IsOpen || m_IsBroken) {
			return;
		}

		m_IsOpen = state;
		
		m_DoorLight.SetOpen (state);
		if (m_IsOpen)
		{
			Open();
		} 
		else 
		{
			Close();
		}
	}
	
	/// <summary>
	/// Stop sounds emitted by this interactive object.
	/// </summary>
	public override void StopSounds()
	{
		// Stop lockpicking sounds.
		Singleton<SoundManager>.Instance.Stop("Sound_Lockpicking_Loop");	
	}
}
