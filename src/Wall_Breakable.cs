/*
 * Models a wall that a Thief holding a drill or an Engineer can break. Interact first sends the
 * character walking to the wall, then runs a timed break with the character's timer shown. On
 * completion it marks the wall broken, plays the smoke and clears m_IsActive. FixedUpdate then
 * fades the wall out over 0.5 s and turns off its renderer and collider, and IsOpaque reports
 * false from the moment it breaks.
 */
using UnityEngine;

public class Wall_Breakable : InteractiveObject
{
	protected bool m_IsBroken;
	protected ParticleSystem m_SmokeEmitter;

	// Use this for initialization
	void Awake ()
	{
		m_IsBroken = false;

		// Get smoke emitter
		m_SmokeEmitter = this.transform.parent.FindChild("Smoke").particleSystem;
	}

	protected override bool IsCompatible(Character character)
	{
		if (character as Thief)
		{
			return true;
		}
		
		if (character as Engineer)
		{
			return true;
		}
		
		return false;
	}

	protected override bool HasNeededTools(Character character)
	{
		// Only the Thief needs the drill item; the Engineer needs no tool, and other types return
		// false.
		if (character as Thief)
		{
			return Singleton<GameManager>.Instance.HasNeededItem(Core.Instance.GetItem(Core.ItemType.DRILL));
		}
		
		if (character as Engineer)
		{
			return true;
		}
		
		return false;
	}

	public override Material GetActionIcon(Character character)
	{
		if (character as Thief)
		{
			return Core.Instance.GetItem(Core.ItemType.DRILL).Icon;
		}
		
		if (character as Engineer)
		{
			return Core.Instance.GetActionIcon(Core.ActionType.WALL_BREAK);
		}
		
		// Other character types get no icon.
		return null;
	}

	public override void UpdateActionIcon(Character character)
	{
		if (character as Thief)
		{
			SetActionIcon(Core.Instance.GetItem(Core.ItemType.DRILL).Icon);
		} 
		else if (character as Engineer)
		{
			SetActionIcon(Core.Instance.GetActionIcon(Core.ActionType.WALL_BREAK));
		}
	}

	public override bool Interact(Character character)
	{	
		if (!m_IsBroken)
		{
			CharacterControl characterControl = GetCharacterControl(character);

			// The Thief's break takes m_TimerMax seconds with the drilling sound. The else branch
			// serves every other character, takes a fixed 1.25 s and ends with an explosion sound.
			if (character as Thief)
			{
				if (characterControl.IsWaitingForOrder())
				{
					characterControl.OnDoubleClick(transform.position);
					characterControl.SetCurrentMovement(CharacterControl.Movement.WALK_UNTIL_COLLISION);
					characterControl.SetNextMovement(CharacterControl.Movement.BREAK_WALL);
					m_TimerCurrent = 0.0f;
				}
				else if (characterControl.GetCurrentMovement() == CharacterControl.Movement.BREAK_WALL)
				{
					// A zero timer marks the first call of the break, so the animation, the timer
					// display and the sound start only once.
					if (m_TimerCurrent == 0.0f)
					{
						character.Trigger("Drilling");
						character.ShowTimer ();

						Singleton<SoundManager>.Instance.Play ("Sound_Percage");
					} 
					
					m_TimerCurrent += Time.deltaTime;

					if (m_TimerCurrent < m_TimerMax)
					{
						character.UpdateTimer (m_TimerCurrent, m_TimerMax);
					}
					else
					{
						character.Trigger("Done");
						Singleton<SoundManager>.Instance.Stop ("Sound_Percage");

						characterControl.SetCurrentMovement(CharacterControl.Movement.IDLE);
						m_IsBroken = true;
						m_IsActive = false;
						m_SmokeEmitter.Play();
						
						// This reset matters because FixedUpdate reuses the same timer for the
						// fade.
						m_TimerCurrent = 0.0f;
						
						return false;
					}
				}
			}
			else
			{
				if (characterControl.IsWaitingForOrder())
				{
					characterControl.OnDoubleClick(transform.position);
					characterControl.SetCurrentMovement(CharacterControl.Movement.WALK_UNTIL_COLLISION);
					characterControl.SetNextMovement(CharacterControl.Movement.BREAK_WALL);
					m_TimerCurrent = 0.0f;
				}
				else if (characterControl.GetCurrentMovement() == CharacterControl.Movement.BREAK_WALL)
				{
					if (m_TimerCurrent == 0.0f)
					{
						character.Trigger("Drilling");
						character.ShowTimer ();
					} 
					
					m_TimerCurrent += Time.deltaTime;
					float explosionTime = 1.25f;
					
					if (m_TimerCurrent < explosionTime)
					{
						character.UpdateTimer (m_TimerCurrent, explosionTime);
					}
					else
					{
						character.Trigger("Done");
						Singleton<SoundManager>.Instance.Play ("Sound_Explosion");
						characterControl.SetCurrentMovement(CharacterControl.Movement.IDLE);
						m_IsBroken = true;
						m_IsActive = false;
						m_SmokeEmitter.Play();
						
						m_TimerCurrent = 0.0f;
						
						return false;
					}
				}
			}
		}

		return true;
	}

	protected override void FixedUpdate()
	{
		UpdateActionIconScale();

		if (Singleton<GameManager>.Instance.IsRunning() && m_IsBroken)
		{
			float fadingDuration = 0.5f;
			m_TimerCurrent += Time.deltaTime;
			Color color = this.gameObject.renderer.material.color;
			// Example: at m_TimerCurrent 0.25, alpha is 1 − 0.25 / 0.5 = 0.5; from 0.5 on it stays
			// 0.
			color.a = 1.0f - Mathf.Min(1.0f, m_TimerCurrent / fadingDuration);
			this.gameObject.renderer.material.color = color;

			// Past 0.5 s the wall is hidden and its 2D box collider is turned off, so nothing
			// collides with it any more.
			if (m_TimerCurrent > fadingDuration)
			{
				this.gameObject.renderer.enabled = false;
				this.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			}
		}
	}

	public override bool IsOpaque()
	{
		return !m_IsBroken;
	}
};
