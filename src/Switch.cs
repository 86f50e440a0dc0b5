/*
 * Acts as a timed switch. A character walks to it and works the panel for m_TimerMax seconds; then
 * every subscriber is notified and a countdown of m_TimerDuration seconds starts. FixedUpdate
 * shows the remaining time on the icon, notifies the subscribers again when the countdown ends,
 * and makes the switch usable again. m_TimerCurrent serves both the panel work and the countdown,
 * so it is reset at each handoff.
 */
using UnityEngine;

public class Switch : Controller
{
	public float m_TimerDuration;
	protected bool m_TimerIsRunning;

	protected override bool IsCompatible(Character character)
	{
		return true;
	}

	protected override bool HasNeededTools(Character character)
	{
		return true;
	}

	public override Material GetActionIcon(Character character)
	{
		return Core.Instance.GetActionIcon(Core.ActionType.SWITCH_PRESS);
	}

	public override void UpdateActionIcon(Character character)
	{
		// While the countdown runs, the icon shows the remaining time and is left unchanged.
		if (!m_TimerIsRunning)
		{
			SetActionIcon(Core.Instance.GetActionIcon(Core.ActionType.SWITCH_PRESS));
		}
	}

	public override bool Interact(Character character)
	{
		// During the countdown, interaction does nothing and keeps returning true.
		if (!m_TimerIsRunning)
		{
			CharacterControl characterControl = GetCharacterControl(character);

			if (characterControl.IsWaitingForOrder())
			{
				characterControl.OnDoubleClick(transform.position);
				characterControl.SetCurrentMovement(CharacterControl.Movement.WALK_TO_OTHER_MOVEMENT);
				characterControl.SetNextMovement(CharacterControl.Movement.CRACK_PANEL_BOARD);
				m_TimerCurrent = 0.0f;
			}
			else if (characterControl.GetCurrentMovement() == CharacterControl.Movement.CRACK_PANEL_BOARD)
			{
				// A zero timer marks the first call of the panel work, so the animation starts and
				// the icon hides only once.
				if (m_TimerCurrent == 0.0f)
				{
					character.Animator.SetBool ("BackUsing", true);
					HideActionIcon();
				} 
				
				m_TimerCurrent += Time.deltaTime;
				
				if (m_TimerCurrent >= m_TimerMax)
				{
					foreach (Controllable controllable in m_Subscribers)
					{
						controllable.OnControllerTrigger();
					}

					characterControl.SetCurrentMovement(CharacterControl.Movement.IDLE);
					character.Animator.SetBool ("BackUsing", false);
					m_TimerIsRunning = true;
					m_TimerCurrent = 0.0f;
					
					return false;
				}
			}
		}

		return true;
	}

	public override void HideActionIcon()
	{
		// Keeps the icon visible while the countdown is shown on it.
		if (!m_TimerIsRunning)
		{
			m_Icon.SetActive(false);
		}
	}

	protected void UpdateTimer()
	{
		m_Icon.SetActive(true);
		m_Icon.transform.FindChild("Icon").renderer.enabled = false;
		TextMesh textMesh = m_Icon.transform.FindChild("Time").GetComponent<TextMesh>();
		float timeLeft = m_TimerDuration - m_TimerCurrent;
		// Example: m_TimerDuration 5 and m_TimerCurrent 1.26 give 3.74, shown as "3.7".
		textMesh.text = timeLeft.ToString("F1");
	}

	protected override void FixedUpdate()
	{
		UpdateActionIconScale();

		if (m_TimerIsRunning)
		{
			m_TimerCurrent += Time.deltaTime;
			
			if (m_TimerCurrent < m_TimerDuration)
			{
				UpdateTimer();
			}
			else
			{
				// Restores the icon child, hides the icon and clears the text before notifying
				// every subscriber again.
				m_TimerIsRunning = false;
				m_TimerCurrent = 0.0f;
				m_Icon.transform.FindChild("Icon").renderer.enabled = true;
				m_Icon.SetActive(false);
				m_Icon.transform.FindChild("Time").GetComponent<TextMesh>().text = string.Empty;
				foreach (Controllable controllable in m_Subscribers)
				{
					controllable.OnControllerTrigger();
				}
			}
		}
	}
};
