using UnityEngine;

/// <summary>
/// One lift door in a LiftGroup; taking the lift plays its animation and moves the occupant between
/// floors.
/// </summary>
public class Lift : InteractiveObject 
{
	protected LiftGroup m_LiftGroup;
	
	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	private void Awake()
	{
		// The group sits two levels up, on the parent of each lift's own parent.
		m_LiftGroup = transform.parent.parent.GetComponent<LiftGroup>();
		// Frame 4 is the last of five frames in the strip.
		UpdateAnimation (4);
	}
	
	/// <summary>
	/// Determines whether the interactive object is compatible with the specified character.
	/// </summary>
	/// <returns><c>true</c> if the interactive object is compatible with the specified character; otherwise, <c>false</c>.</returns>
	/// <param name="character">Character.</param>
	protected override bool IsCompatible(Character character)
	{
		// Always compatible.
		return true;
	}
	
	/// <summary>
	/// Determines whether the specified character has the needed tools.
	/// </summary>
	/// <returns><c>true</c> if the specified character has needed tools; otherwise, <c>false</c>.</returns>
	/// <param name="character">Character.</param>
	protected override bool HasNeededTools(Character character)
	{
		// Always has needed tools.
		return true;
	}
	
	public override Material GetActionIcon(Character character)
	{
		if(m_LiftGroup.IsUsed) {
			return Core.Instance.GetActionIcon(Core.ActionType.LIFT_OUT);
		} else {
			return Core.Instance.GetActionIcon(Core.ActionType.LIFT_IN);
		}
	}
	
	public override void UpdateActionIcon(Character character)
	{
		if(m_LiftGroup.IsUsed) {
			SetActionIcon(Core.Instance.GetActionIcon(Core.ActionType.LIFT_OUT));
		} else {
			SetActionIcon(Core.Instance.GetActionIcon(Core.ActionType.LIFT_IN));
		}
	}
	
	/// <summary>
	/// Interact the specified character and return true if we can call this function again.
	/// </summary>
	/// <returns><c>true</c>, if alredy interaction, <c>false</c> otherwise.</returns>
	/// <param name="character">Character.</param>
	public override bool Interact(Character character)
	{
		CharacterControl characterControl = GetCharacterControl(character);
		
		if(m_LiftGroup.IsUsed) {
			if(characterControl.GetCurrentMovement() == CharacterControl.Movement.IN_LIFT) {
				// When the group is occupied, only the character already inside can pick the exit
				// lift.
				m_LiftGroup.OnLiftClicked(this, character);
			} 
		} else {
			if(characterControl.IsWaitingForOrder()) {
				if(!m_LiftGroup.IsReserved) {
					// Reserving stops a second character from heading for the same lift group
					// while the first is still walking there.
					m_LiftGroup.IsReserved = true;

					characterControl.OnDoubleClick(transform.position);
					characterControl.SetLastInteractionPosition(transform.position);
					characterControl.SetCurrentMovement(CharacterControl.Movement.WALK_TO_OTHER_MOVEMENT);
					characterControl.SetNextMovement(CharacterControl.Movement.BREAK_WALL);
				}
			} else if (characterControl.GetCurrentMovement() == CharacterControl.Movement.BREAK_WALL) {
				// Returning false ends the repeated interaction once the entry has started.
				m_LiftGroup.OnLiftClicked(this, character);
				return false;
			} 
		}
		return true;
	}
	
	public override bool Interact(Repairer repairer)
	{
		m_LiftGroup.OnLiftClicked(this, repairer);
		return true;
	}
	
	public bool IsClickedCustom(Vector2 contact)
	{
		// Clicks are ignored while any lift in the group is animating.
		return !m_LiftGroup.IsAnimated() && 
			collider2D.OverlapPoint(contact);
	}
	
	public void UpdateAnimation(int frame)
	{
		Mesh mesh = GetComponent<MeshFilter> ().mesh;
		Vector2[] Uvs = mesh.uv;
		// The texture holds five frames side by side, each 0.2 wide; frame 2 covers u 0.4 to 0.6.
		Uvs[0] = new Vector2(0.2f * frame, 0f);
		Uvs[1] = new Vector2(0.2f * (frame+1), 1f);
		Uvs[2] = new Vector2(0.2f * (frame+1), 0f);
		Uvs[3] = new Vector2(0.2f * frame, 1f);
		
		mesh.uv = Uvs;
		
		// Frame 3 past 80% of the clip is taken as the end of the ride; this relies on the
		// animation calling this method every frame.
		if(frame == 3 && animation["Lift"].time > animation["Lift"].length * 0.8) {
			m_LiftGroup.OnAnimationFinished();
		}
	}

	public void TeleportRepairer() {
		m_LiftGroup.TeleportRepairer();
	}

	public void StartAnimation()
	{
		animation.Play("Lift");
	}
	
	public void ChangeCharacterDepth()
	{
		m_LiftGroup.ChangeCharacterDepth(this);
	}
	
	public void ShowActionIcon()
	{
		if(m_LiftGroup.IsUsed) {
			SetActionIcon(Core.Instance.GetActionIcon(Core.ActionType.LIFT_OUT));
		} else {
			SetActionIcon(Core.Instance.GetActionIcon(Core.ActionType.LIFT_IN));
		}
	}

	public override bool IsCancellable()
	{
		return false;
	}
}
