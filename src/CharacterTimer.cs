/*
 * Shows a timer built from a background, an action icon and eight stick renderers found by child
 * name. Awake collects them and starts with everything hidden. Show reveals only the background
 * and the action icon, while UpdateTimer decides which sticks appear and resizes the timer
 * relative to screen height.
 */
using UnityEngine;

/// <summary>
/// Display a rough estimation of the remaining time to disguise.
/// </summary>
public class CharacterTimer : BaseClass
{
	protected GameObject m_Background;
	protected GameObject m_Action;
	protected Renderer[] m_Sticks;

	#region MonoBehaviour methods

	private void Awake()
	{
		m_Background = transform.FindChild("Background").gameObject;
		if (!m_Background)
		{
			Debug.LogError("[CharacterTimer] 'Background' game object is missing");
		}

		m_Action = transform.FindChild("Action").gameObject;
		if (!m_Action)
		{
			Debug.LogError("[CharacterTimer] 'Action' game object is missing");
		}

		// Sticks must sit under a child named Sticks as StickA to StickH, and their order in the
		// array is the order in which they fill.
		m_Sticks = new Renderer[8];
		Transform sticksObject = transform.FindChild("Sticks");
		m_Sticks[0] = sticksObject.FindChild("StickA").GetComponentInChildren<Renderer>();
		m_Sticks[1] = sticksObject.FindChild("StickB").GetComponentInChildren<Renderer>();
		m_Sticks[2] = sticksObject.FindChild("StickC").GetComponentInChildren<Renderer>();
		m_Sticks[3] = sticksObject.FindChild("StickD").GetComponentInChildren<Renderer>();
		m_Sticks[4] = sticksObject.FindChild("StickE").GetComponentInChildren<Renderer>();
		m_Sticks[5] = sticksObject.FindChild("StickF").GetComponentInChildren<Renderer>();
		m_Sticks[6] = sticksObject.FindChild("StickG").GetComponentInChildren<Renderer>();
		m_Sticks[7] = sticksObject.FindChild("StickH").GetComponentInChildren<Renderer>();
		foreach (Renderer stick in m_Sticks)
		{
			stick.enabled = false;
		}

		Hide();
	}

	#endregion

	public void UpdateTimer(float currentTime, float maximumTime)
	{
		// Update sticks
		float timeInterval = maximumTime / m_Sticks.Length;
		// The count is used inclusively, so one stick shows even at zero: with a maximum of 8 and
		// a current time of 2.5, each stick spans 1, the count is 2, sticks 0 to 2 light up and
		// sticks 3 to 7 go dark.
		int nbSticksToEnable = (int)(currentTime / timeInterval);
		int i = 0;
		// The second bound keeps a current time at or past the maximum from indexing beyond the
		// eighth stick.
		for (; i <= nbSticksToEnable && i < m_Sticks.Length; ++i)
		{
			m_Sticks[i].enabled = true;
		}
		for (; i < m_Sticks.Length; ++i)
		{
			m_Sticks[i].enabled = false;
		}

		// Update item size
		float scale = CameraManager.ConvertScreenHeightPercentageIntoScale(0.1f);
		// Scale is recomputed on every update so the timer stays at a tenth of screen height,
		// shifted left by half and up by 0.3 of that size.
		transform.localScale = new Vector3(scale, scale, 1);
		transform.localPosition = new Vector3(-scale * 0.5f, scale * 0.3f, 0);
	}

	public void SetActionMaterial(Material action)
	{
		m_Action.renderer.material = action;
	}

	public void Hide()
	{
		m_Background.renderer.enabled = false;
		m_Action.renderer.enabled = false;
		// Hide also clears the sticks, and Show leaves them off until the next UpdateTimer call.
		foreach (Renderer stick in m_Sticks)
		{
			stick.enabled = false;
		}
	}

	public void Show()
	{
		m_Background.renderer.enabled = true;
		m_Action.renderer.enabled = true;
	}
}
