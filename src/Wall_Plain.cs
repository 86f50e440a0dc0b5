/*
 * Models a wall that only an Engineer holding dynamite can break. Interact moves from waiting
 * straight to BREAK_WALL and throws the dynamite. After 0.7 s it raises an alarm, calls UseTool
 * for the dynamite, plays the explosion and smoke, and marks the wall broken. FixedUpdate then
 * fades the wall over 0.5 s and turns off its renderer and collider.
 */
using UnityEngine;

public class Wall_Plain : InteractiveObject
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
		return character is Engineer;
	}

	protected override bool HasNeededTools(Character character)
	{
		return Singleton<GameManager>.Instance.HasNeededItem(Core.Instance.GetItem(Core.ItemType.DYNAMITE));
	}

	public override Material GetActionIcon(Character character)
	{
		return Core.Instance.GetItem(Core.ItemType.DYNAMITE).Icon;
	}

	public override void UpdateActionIcon(Character character)
	{
		SetActionIcon(Core.Instance.GetItem(Core.ItemType.DYNAMITE).Icon);
	}

	public override bool Interact(Character character)
	{	
		if (!m_IsBroken)
		{
			CharacterControl characterControl = GetCharacterControl(character);

			// No OnDoubleClick walk is ordered here, unlike Wall_Breakable; the break phase is set
			// directly.
			if (characterControl.IsWaitingForOrder())
			{
				characterControl.SetCurrentMovement(CharacterControl.Movement.BREAK_WALL);
				m_TimerCurrent = 0.0f;
			}
			else if (characterControl.GetCurrentMovement() == CharacterControl.Movement.BREAK_WALL)
			{
				// A zero timer marks the first call, so the throw animation and the timer display
				// start only once.
				if (m_TimerCurrent == 0.0f)
				{
					character.Trigger("ThrowDynamite");
					character.ShowTimer ();
				} 
				
				m_TimerCurrent += Time.deltaTime;
				float explosionTime = 0.7f;

				if (m_TimerCurrent < explosionTime)
				{
					character.UpdateTimer (m_TimerCurrent, explosionTime);
				}
				else
				{
					character.Trigger("Done");
					// The alarm is raised only when the explosion happens, not while the dynamite
					// is being thrown.
					Singleton<GameManager>.Instance.Alarm("the sound of an explosion");
					characterControl.SetCurrentMovement(CharacterControl.Movement.IDLE);
					m_IsBroken = true;
					m_IsActive = false;
					Singleton<GameManager>.Instance.UseTool(Core.Instance.GetItem(Core.ItemType.DYNAMITE));
					Singleton<SoundManager>.Instance.Play("Sound_Explosion");
					m_SmokeEmitter.Play();

					// Reset because FixedUpdate reuses this timer for the fade.
					m_TimerCurrent = 0.0f;

					return false;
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
			color.a = 1.0f - Mathf.Min(1.0f, m_TimerCurrent / fadingDuration);
			this.gameObject.renderer.material.color = color;
			
			if (m_TimerCurrent > fadingDuration)
			{
				this.gameObject.renderer.enabled = false;
				this.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			}
		}
	}

	public override bool IsOpaque()
	{
		// m_IsActive turns false when the wall breaks, so the wall stops being opaque at once
		// rather than after the fade.
		return m_IsActive;
	}
};
