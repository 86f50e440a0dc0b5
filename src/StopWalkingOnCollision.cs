/*
 * Forwards 2D collisions with objects not tagged Ground to the character or guard controller found
 * in this object's children. On first contact a CharacterControl takes precedence over a
 * GuardControl. On continued contact only a CharacterControl is told, and objects on this object's
 * own layer are ignored.
 */
using UnityEngine;

/// <summary>
/// Manage character to stop their motion when collide with
/// a non ground object.
/// </summary>

public class StopWalkingOnCollision : BaseClass
{
	protected void OnCollisionEnter2D(Collision2D other)
	{
		if (!other.gameObject.CompareTag("Ground"))
		{
			CharacterControl characterControl = GetComponentInChildren<CharacterControl>();
			if (characterControl)
			{
				characterControl.OnCollision(other);
			}
			else
			{
				GuardControl guardControl = GetComponentInChildren<GuardControl>();
				if (guardControl)
				{
					guardControl.OnCollision(other);
				}
			}
		}
	}

	protected void OnCollisionStay2D(Collision2D other)
	{
		if (other.gameObject.layer.CompareTo(gameObject.layer) == 0)
		{
			return;
		}

		if (!other.gameObject.CompareTag("Ground"))
		{
			CharacterControl characterControl = GetComponentInChildren<CharacterControl>();
			if (characterControl)
			{
				characterControl.OnCollision(other);
			}
		}
	}
}
