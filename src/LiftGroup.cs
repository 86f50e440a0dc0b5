/*
 * Coordinates a set of sibling lifts that share one occupant: clicking a lift plays its animation,
 * and the group tracks whether someone is inside (IsUsed), whether a character is already walking
 * toward it (IsReserved), and which repairer, if any, is the occupant. Lift forwards clicks,
 * animation progress and depth changes here. ChangeCharacterDepth switches the occupant between
 * the lift's depth and a saved depth, and OnAnimationFinished offers the exit icon on every lift.
 * Clicking a lift while the group is used moves the occupant below that lift and plays its exit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LiftGroup : BaseClass 
{
	/// <summary>
	/// One entry per child of this object, taken from that child's subtree; a child without a Lift
	/// adds null.
	/// </summary>
	protected IList<Lift> m_Lifts;
	/// <summary>
	/// Depth saved when the repairer enters, so it can be put back when it leaves.
	/// </summary>
	protected float characterDepthBackup;

	/// <summary>
	/// Set only while a repairer occupies the group; null means any occupant is the selected
	/// character.
	/// </summary>
	protected Repairer m_Repairer;

	private void Awake()
	{
		m_Lifts = new List<Lift> ();
		for(int j = 0 ; j < transform.childCount ; j++)
			m_Lifts.Add (transform.GetChild(j).GetComponentInChildren<Lift>());
		m_Repairer = null;
	}

	public bool IsUsed
	{
		get; set;
	}
	
	public bool IsReserved
	{
		get; set;
	}

	public void OnLiftClicked(Lift clickedLift, Character character)
	{
		if (IsUsed)
		{
			// Example: a lift parent at y 10 with lift scale y 2 puts the character at y 8.9, at a
			// depth 0.01 from the lift's.
			character.transform.parent.position = new Vector3(clickedLift.transform.parent.position.x, 
			                          clickedLift.transform.parent.position.y - clickedLift.transform.localScale.y * 0.55f,
			                          clickedLift.transform.position.z + 0.01f);

			character.Trigger ("GoOut");
			
			foreach(Lift lift in m_Lifts)
			{
				lift.HideActionIcon();
			}
			
			character.IsHiddenByDoor = false;
			// Frees the group so another character can reserve it through Lift.Interact.
			IsReserved = false;
		} else {
			clickedLift.HideActionIcon();
			IsUsed = true;
		}

		clickedLift.StartAnimation ();
	}

	public void OnLiftClicked(Lift clickedLift, Repairer repairer)
	{
		// If a character is in the lift, guard has detected it
		if (IsUsed && m_Repairer == null) 
		{
			// A used group with no repairer recorded holds a character, so the repairer catches it
			// and the level is lost.
			repairer.IsDetectedCharacterInLift = true;
			repairer.StateCurrent = Repairer.State.WALK_AND_ARREST;
			Singleton<GameManager>.Instance.LoseByGuard(repairer.transform.position);
		} else 
		{
			// If an animation already is played on this group of lift, don't do anything
			if(!IsAnimated()) 
			{
				if (IsUsed) 
				{
					repairer.transform.parent.position = new Vector3(clickedLift.transform.parent.position.x, 
					                                                 clickedLift.transform.parent.position.y - clickedLift.transform.localScale.y * 0.55f,
					                                                 clickedLift.transform.position.z + 0.01f);
					repairer.Animator.SetBool("GoIn", false);
					repairer.Animator.SetBool("GoOut", true);
				} 
				else
				{
					// Recording the repairer makes later clicks and OnAnimationFinished treat it
					// as the occupant.
					m_Repairer = repairer;
					IsUsed = true;
				}
				
				clickedLift.StartAnimation ();
			}
		}
	}

	public bool IsAnimated()
	{
		foreach(Lift lift in m_Lifts)
		{
			if(lift.animation.isPlaying) {
				return true;
			}
		}
		
		return false;
	}
	
	public void OnAnimationFinished()
	{ 
		// Reached from Lift.UpdateAnimation once its clip is past 80 percent on the fourth frame.
		if(m_Repairer) 
		{
			m_Repairer.Animator.SetBool("GoOut", false);
			m_Repairer.NextTarget();
			
			if (m_Repairer.StateCurrent == Repairer.State.WALK) 
			{
				// The repairer is released only once it has resumed walking.
				m_Repairer = null;
			}
		} 
		else if (IsUsed) 
		{
			// The selected character is inside: hide it and show the exit icon on every lift.
			Singleton<InteractionManager>.Instance.SelectedCharacter.IsHiddenByDoor = true;

			foreach(Lift lift in m_Lifts)
			{
				lift.ShowActionIcon();
			}
		}
	}
	
	/// <summary>
	/// Returns null while any lift of the group is animating, since IsClickedCustom then rejects
	/// every point.
	/// </summary>
	public Lift GetClickedLift(Vector2 contact)
	{
		foreach(Lift lift in m_Lifts)
		{
			if(lift.IsClickedCustom(contact)) {
				return lift;
			}
		}
			
		return null;
	}

	public void ChangeCharacterDepth(Lift clickedLift) 
	{
		if(m_Repairer) {

			// The repairer is entering; otherwise it is leaving and gets its saved depth back.
			if(!IsUsed || m_Repairer.StateCurrent != Repairer.State.IN_LIFT)
			{
				characterDepthBackup = m_Repairer.transform.position.z;
				m_Repairer.transform.parent.position = new Vector3(m_Repairer.transform.parent.position.x, 
				                                                   m_Repairer.transform.parent.position.y,
				                                                   clickedLift.transform.position.z + 0.01f);
				m_Repairer.Animator.SetBool("GoIn", true);
				m_Repairer.StateCurrent = Repairer.State.IN_LIFT;
			} 
			else 
			{
				m_Repairer.transform.parent.position = new Vector3(m_Repairer.transform.parent.position.x, 
				                                                   m_Repairer.transform.parent.position.y,
				                                                   characterDepthBackup);
				IsUsed = false;
			}
		} 
		else 
		{
			Character character = Singleton<InteractionManager>.Instance.SelectedCharacter;
			CharacterControl characterControl = character.transform.GetComponent<CharacterControl>();

			// Leaving restores the depth held in the character's DepthBackUp and returns it to
			// IDLE.
			if (IsUsed && characterControl.GetCurrentMovement() == CharacterControl.Movement.IN_LIFT ) {
				character.transform.parent.position = new Vector3(character.transform.parent.position.x, 
			                                          		 	  character.transform.parent.position.y,
			                                          		 	  character.DepthBackUp);
				character.Trigger("Done");
				characterControl.SetCurrentMovement(CharacterControl.Movement.IDLE);
				IsUsed = false;
			} 
			else 
			{
				characterDepthBackup = character.transform.position.z;
				character.Trigger("GoIn");
				character.transform.parent.position = new Vector3(character.transform.parent.position.x, 
				                                                  character.transform.parent.position.y,
				                                                  clickedLift.transform.position.z + 0.01f);
				characterControl.SetCurrentMovement(CharacterControl.Movement.IN_LIFT);
			}
		}
	}

	public void TeleportRepairer() 
	{
	}
}
