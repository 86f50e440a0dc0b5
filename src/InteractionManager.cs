/*
 * Routes the player's clicks to the selected character and drives the per-frame update of every
 * scene character and repairer. Awake gathers the repairers, easter eggs and optional lift group.
 * SelectFirstTeamMember must run before UpdateManager: it fills m_Characters and sets
 * m_SelectedCharacter, and UpdateManager uses both without null checks. A click goes through a
 * priority chain, and only the first match acts. The order is: a lift group in use, the helicopter
 * holding the selected character, HUD items, nearby interactive objects, scene characters, HUD
 * character portraits, easter eggs, and finally a plain move order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InteractionManager : Singleton<InteractionManager> {

	/// <summary>
	/// The m_ characters.
	/// </summary>
	protected GameObject[] m_Characters;

	/// <summary>
	/// The m_selected character.
	/// </summary>
	protected Character m_SelectedCharacter;

	/// <summary>
	/// Filled once in Awake and updated every frame by UpdateRepairers.
	/// </summary>
	protected IList<Repairer> m_Repairers;
	protected Helicopter m_Helicopter;
	protected EasterEgg[] m_EasterEggs;
	protected LiftGroup m_LiftGroup;

	#region Unity Functions
	void Awake () 
	{
		// Only objects tagged "Repairer" that also carry a Repairer component are kept; others are
		// skipped silently.
		m_Repairers = new List<Repairer>();
		GameObject [] Objs = GameObject.FindGameObjectsWithTag("Repairer");
		if (Objs != null)
		{
			foreach (GameObject o in Objs)
			{
				Repairer r = o.GetComponent<Repairer>();
				if (r)
				{
					m_Repairers.Add(r);
		}
	}
	}
		m_EasterEggs = FindObjectsOfType<EasterEgg>();
		
		// The lift group is optional; m_LiftGroup stays null without a "Lifts" object, and
		// UpdateManager tests it before use.
		GameObject lift = GameObject.Find("Lifts");
		if (lift) {
			m_LiftGroup = lift.GetComponent<LiftGroup>();
		}
	}
	#endregion

	/// <summary>
	/// Selects the first team member.
	/// </summary>
	public void SelectFirstTeamMember()
	{
		//On recupere la liste des personnages
		m_Characters = GameObject.FindGameObjectsWithTag("Character");

		if(m_Characters == null)
		{
			Debug.LogError("m_Characters is empty");
		}
		else
		{
			IList<GameObject> sceneCharacters = new List<GameObject>();
			foreach(GameObject c in m_Characters)
			{
				// Objects whose name contains "Clone" are dropped, so copies instantiated at
				// runtime (Unity appends "(Clone)") are neither selected nor updated here.
				if(!c.name.Contains("Clone"))
				{
					sceneCharacters.Add(c);
				}
			}
			
			// The filtered list is copied back into an array; index 0 of it becomes the first
			// selected character.
			m_Characters = new GameObject[sceneCharacters.Count];
			for(int i=0;i<sceneCharacters.Count;i++)
			{
				m_Characters[i] = sceneCharacters[i];
			}
			
			Debug.Log("Characters count : "+m_Characters.Length);
			
		}
		// On selectionne d'office le premier personnage comme c'est la premiere fois
		//NOTE Attention priorité Awake avec gameManagers.Awake()
		Select(m_Characters[0].GetComponent<Character>());

		if(m_SelectedCharacter == null)
		{
			Debug.LogError("No selected character");
		}


		// The helicopter is looked up once here; if absent, m_Helicopter stays null and the
		// helicopter branch of UpdateManager is skipped.
		GameObject helicopter = GameObject.Find("Helicopter");
		if (helicopter) {
			m_Helicopter = helicopter.GetComponentInChildren<Helicopter>();
		}
	}

	/// <summary>
	/// Updates the manager.
	/// </summary>
	public void UpdateManager()
	{
		HUD hud = HUD.Instance;

		// Action icons refresh only while the selected character is idle or walking; any other
		// movement hides them.
		CharacterControl character_ctrl = m_SelectedCharacter.GetComponent<CharacterControl>();
		if ( character_ctrl.GetCurrentMovement() == CharacterControl.Movement.IDLE
			 || character_ctrl.GetCurrentMovement() == CharacterControl.Movement.WALK)
		{
			//NOTE updates only if the character is allowed to avoid selected character checks.
			m_SelectedCharacter.UpdateSurroundingObjectsActionIcons();
			
		}
		else
		{
			// A texture is currently showing and the player interacts elsewhere
			m_SelectedCharacter.HideSurroundingObjectsActionIcons();
		}

		if(InputManager.Instance.IsInteracting())
		{
			Vector2 target = InputManager.Instance.GetWorldSpaceInteractionPosition();
			if (InputManager.Instance.IsClicking()) {
				
				// While the lift group is in use, a click reaches only the lifts; a click that
				// misses every lift does nothing else.
				if (m_LiftGroup && m_LiftGroup.IsUsed) {
					Lift clickedLift = m_LiftGroup.GetClickedLift(target);
					if (clickedLift) {
						m_LiftGroup.OnLiftClicked(clickedLift, m_SelectedCharacter);
					}
				} else if (m_Helicopter && m_Helicopter.GetCharacterInside() == m_SelectedCharacter) {
					// When the selected character is inside the helicopter, the click position
					// becomes a flight order instead of a walk.
					m_Helicopter.Order(target);
				} else {
					Item item = hud.GetClickedItem(target);
					if (item != null) {
						Cameleon cameleon = m_SelectedCharacter as Cameleon;
						if (cameleon) {
							// Only the Cameleon reacts to HUD items.
							if (item.Tag == (int)Core.ItemType.DISGUISE) {
								// A disguise starts only if the Cameleon isn't already disguised;
								// a laxative is dropped on every click on that item.
								if (!cameleon.IsDisguised()) {
									cameleon.StartDisguise();
								}
							} else if (item.Tag == (int)Core.ItemType.LAXATIVE) {
								cameleon.DropLaxative();
							}
						}
					} else {
						// Check action on surrounding objects;
						InteractiveObject obj = m_SelectedCharacter.GetClickedSurroundingObject(target);
						// A click on a nearby interactive object starts an action and stops the
						// chain here.
						if (obj) {
							m_SelectedCharacter.StartAction(obj);
						} else {
							Character clickedCharacter = FindClickedCharacter(target);
							if(clickedCharacter != null)
							{
								// Clicking the already-selected character skips reselection but
								// still locks the camera on it.
								if(clickedCharacter != m_SelectedCharacter)
								{
									InputManager.Instance.Target((Vector2)clickedCharacter.transform.position, false);
									
									// Icons of the old character are hidden before Select swaps
									// characters, then recomputed for the new one, so no stale
									// icons remain.
									m_SelectedCharacter.HideSurroundingObjectsActionIcons();
									
									//select character
									Select(clickedCharacter);
	
									//rafraichi les icones
									m_SelectedCharacter.CheckSurroundingObjectsActionIcons();
								}
								//Select Character par-dessus l'echap des joueurs
								GameManager.Instance.IsCameraLockedOnCharacter = true;
							}
							else
							{
								Item characterItem = hud.GetClickedCharacter(target);
								if (characterItem != null) {
									// The HUD portrait's Tag is read as a Core.CharacterType to
									// find the matching scene character.
									clickedCharacter = GameManager.Instance.GetCharacterFromType((Core.CharacterType)characterItem.Tag);
									if (clickedCharacter != m_SelectedCharacter) {
										InputManager.Instance.Target((Vector2)clickedCharacter.transform.position, false);
										m_SelectedCharacter.HideSurroundingObjectsActionIcons();
										Select(clickedCharacter);
										m_SelectedCharacter.CheckSurroundingObjectsActionIcons();
									}
									// Select Character par-dessus l'echap des joueurs
									GameManager.Instance.IsCameraLockedOnCharacter = true;
								} else {
									EasterEgg e = GetClickedEasterEgg(target);
									if (e) {
										e.Play();
									} else {
										// A running interaction is cancelled before moving only if
										// it allows cancelling; the move order is issued either
										// way.
										if (m_SelectedCharacter.IsInteracting() && m_SelectedCharacter.IsInteractionCancellable()) {
											m_SelectedCharacter.CancelInteraction();
										}
										MoveSelectedCharacter(target);
									}
								}
							}
						}
					}
				}
			}
		}

		//Update GameObjects
		foreach(GameObject o in m_Characters)
		{
			// Every kept character is updated each frame, selected or not.
			UpdateCharacter(o);
		}

		UpdateRepairers();

	}  

	/// <summary>
	/// Finds the clicked character.
	/// </summary>
	/// <returns>The clicked character.</returns>
	/// <param name="contact">Contact.</param>
	protected Character FindClickedCharacter(Vector2 contact)
	{

		// Returns the first character in array order whose IsClicked matches, so overlapping
		// characters resolve by that order.
		for(uint i=0; i<m_Characters.Length; ++i)
		{
			GameObject o = m_Characters[i];

			Character c = o.transform.GetComponent<Character>();
			if(c && c.IsClicked(contact))
			{
				return c;
			}
		}
		return null;
	}

	/// <summary>
	/// Moves the selected character.
	/// </summary>
	/// <param name="contact">Contact.</param>
	protected void MoveSelectedCharacter(Vector2 contact)
	{
		CharacterControl cc = m_SelectedCharacter.GetComponent<CharacterControl>();

		
		if(cc != null)
		{
			// A move order is given only in IDLE, WALK or BOUNCE; in any other movement the click
			// is ignored.
			if(cc.GetCurrentMovement() == CharacterControl.Movement.IDLE 
				|| cc.GetCurrentMovement() == CharacterControl.Movement.WALK
				|| cc.GetCurrentMovement() == CharacterControl.Movement.BOUNCE)
			{
				cc.OnDoubleClick(contact);
			}
		}
	}

	public void UpdateRepairers()
	{
		foreach (Repairer repairer in m_Repairers)
		{
			repairer.UpdateRepairer ();
		}
	}

	/// <summary>
	/// Updates the character.
	/// </summary>
	/// <param name="characterGameObject">Character.</param>
	protected void UpdateCharacter(GameObject characterGameObject)
	{
		Character character = characterGameObject.transform.GetComponent<Character>();
		CharacterControl characterControl = characterGameObject.transform.GetComponent<CharacterControl>();
		
		// Character logic runs before movement for each character.
		character.UpdateCharacter();
		characterControl.UpdateMovement ();
	}


	public void StopCharacters()
	{
		foreach(GameObject c in m_Characters)
		{
			Character character = c.transform.GetComponent<Character>();
			character.CancelInteraction();
		}
	}


	public Character SelectedCharacter
	{
		get
		{
			return m_SelectedCharacter;
		}
	}

	protected EasterEgg GetClickedEasterEgg(Vector2 target)
	{
		foreach (EasterEgg egg in m_EasterEggs)
		{
			if (egg.ClickedOn (target))
			{
				return egg;
			}
		}
		return null;
	}

	/// <summary>
	/// Select the specified character.
	/// </summary>
	/// <param name="chara">Character.</param>
	protected void Select(Character chara)
	{
		// On the first call no character is selected yet, so nothing is deactivated; afterwards
		// only one character shows the selection particles.
		if(m_SelectedCharacter)
		{
			//texture de selection
			m_SelectedCharacter.DeactivateParticleSystem();
		}
		
		m_SelectedCharacter = chara;
		//texture de selection
		m_SelectedCharacter.ActivateParticleSystem();
	}

	/// <summary>
	/// Updates the selected character interaction.
	/// </summary>
	public void UpdateSelectedCharacterInteraction()
	{
		// Updates only the selected character, whereas UpdateManager updates all of them.
		SelectedCharacter.UpdateCharacter();
	}

}
