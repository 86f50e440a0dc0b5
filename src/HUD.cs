/*
 * A singleton that owns the in-game overlay: inventory and team slots, pause and fast-forward
 * buttons, the timer text, the observation popup, the alert effect and an optional cinematic.
 * Awake finds these widgets by name. UpdateHUD scales each one and pins it to a screen edge or
 * corner of the main orthographic camera. The other methods pass clicks and data through to the
 * widget scripts, and the pause methods also pause or resume fast forward and all sounds, then
 * refresh the pause icon from the GameManager state.
 */
using UnityEngine;

public class HUD : Singleton<HUD>
{
	public Material m_ButtonMaterialPause;
	public Material m_ButtonMaterialPlay;
	public Material m_ButtonMaterialBuy;

	protected Renderer m_PauseButton;
	protected GameObject m_PauseButtonGameObject;
	protected PauseScreen m_PauseScreen;
	protected GameObject m_FastForwardButtonGameObject;

	protected TextMesh m_Timer;
	protected InGameInventory m_InGameInventory;
	protected InGameTeam m_InGameTeam;

	protected GameObject m_ReperagePopup;

	public GameObject m_Cinematic;

	protected Transform m_Alert;

	/// <summary>
	/// Looks up each widget by child name and logs an error for each missing script or renderer.
	/// </summary>
	private void Awake()
	{
		GameObject inventory = transform.FindChild("Inventory").gameObject;
		if (inventory)
		{
			m_InGameInventory = inventory.GetComponent<InGameInventory>();
			if (!m_InGameInventory)
			{
				Debug.LogError("[HUD] Missing 'InGameInventory' script in 'Inventory' game object.");
			}
		}
		else
		{
			Debug.LogError("[HUD] Missing 'Inventory' game object.");
		}

		GameObject team = transform.FindChild("Team").gameObject;
		if (team)
		{
			m_InGameTeam = team.GetComponent<InGameTeam>();
			if (!m_InGameTeam)
			{
				Debug.LogError("[HUD] Missing 'InGameTeam' script in 'Team' game object.");
			}
		}
		else
		{
			Debug.LogError("[HUD] Missing 'Team' game object.");
		}

		GameObject pauseScreen = transform.FindChild("PauseScreen").gameObject;
		if (pauseScreen)
		{
			m_PauseScreen = pauseScreen.GetComponent<PauseScreen>();
			if (!m_PauseScreen)
			{
				Debug.LogError("[HUD] Missing 'PauseScreen' renderer in 'PauseScreen' game object.");
			}
		}
		else
		{
			Debug.LogError("[HUD] Missing 'PauseScreen' game object.");
		}

		m_PauseButtonGameObject = transform.FindChild("Pause").gameObject;
		if (m_PauseButtonGameObject)
		{
			m_PauseButton = m_PauseButtonGameObject.transform.FindChild("ButtonArea/Button").renderer;
			if (!m_PauseButton)
			{
				Debug.LogError("[HUD] Missing 'PauseButton' renderer in 'PauseButton' game object.");
			}
		}
		else
		{
			Debug.LogError("[HUD] Missing 'PauseButton' game object.");
		}

		// The fast-forward button is turned off here, and it does not come back on through Show.
		m_FastForwardButtonGameObject = transform.FindChild("FastForward").gameObject;
		if (m_FastForwardButtonGameObject)
		{
			// Fast-forward starts hidden and appears only through ShowFastForwardButton.
			m_FastForwardButtonGameObject.SetActive(false);
		}
		else
		{
			Debug.LogError("[HUD] Missing 'FastForward' game object.");
		}

		// "Reperage" is searched in the whole scene, not under the HUD; GameObject.Find only finds
		// active objects.
		m_ReperagePopup = GameObject.Find("Reperage").gameObject;
		if (!m_ReperagePopup)
		{
			Debug.LogError("[HUD] Missing 'Reperage' game object.");
		}

		m_Alert = transform.FindChild("AlertEffect");
		m_Timer = transform.FindChild("Timer").GetComponent<TextMesh>();
		// The timer text starts empty until UpdateTimer is called.
		m_Timer.text = string.Empty;
	}

	/// <summary>
	/// Calls Show first, so each layout pass also reactivates the slots and the pause button.
	/// Positions are set in world space from the camera, so a call after HideHUD places the widgets
	/// back in view.
	/// </summary>
	public void UpdateHUD()
	{
		Show();

		float screenWidthPercentage = CameraManager.ConvertScreenWidthPercentageIntoScale(1.0f);
		float screenHeightPercentage = CameraManager.ConvertScreenHeightPercentageIntoScale(1.0f);

		// orthographicSize is half the view height, and aspect times it is half the width; with
		// size 5 and aspect 1.6, the top-right corner lies at the camera plus (8, 5).
		float cameraHeight = Camera.main.orthographicSize;
		float cameraWidth = Camera.main.aspect * cameraHeight;

		{
			float size = screenHeightPercentage * 0.1f;
			m_PauseButtonGameObject.transform.localScale = new Vector3(size, size, 1.0f);
			
			// Camera position plus half-width and half-height is the top right corner.
			Vector3 topRightCorner = Camera.main.transform.position + new Vector3(cameraWidth, cameraHeight, 0.0f);
			// The pause button is inset 0.75 of its size from the right edge and 0.56 from the
			// top.
			m_PauseButtonGameObject.transform.position = topRightCorner + new Vector3(-size * 0.75f, -size * 0.56f, 5.0f);
			ChangePauseButtonIcon();
		}

		{
			float width = screenHeightPercentage * 0.1f;
			
			m_InGameInventory.transform.localScale = new Vector3(width, width, 1.0f);
			
			Vector3 topCenter = Camera.main.transform.position + new Vector3(0.0f, cameraHeight, 0.0f);
			Vector3 translation = new Vector3(0.0f, -width * 0.6f, 6.0f);
			m_InGameInventory.transform.position = topCenter + translation;
		}

		{
			float width = screenHeightPercentage * 0.1f;

			m_InGameTeam.transform.localScale = new Vector3(width, width, 1.0f);

			Vector3 topLeftCorner = Camera.main.transform.position + new Vector3(-cameraWidth, cameraHeight, 0.0f);
			// The team slots sit 7/4 of their scale in from the left edge.
			Vector3 translation = new Vector3((width * 7 / 4), -width * 0.6f, 6.0f);
			m_InGameTeam.transform.position = topLeftCorner + translation;
		}

		{
			float size = screenHeightPercentage * 0.1f;
			
			m_Timer.transform.localScale = new Vector3(size, size, 1.0f);
			
			// The timer is placed at 60% of the half-width right of centre, not at the true
			// corner.
			Vector3 topRightCorner = Camera.main.transform.position + new Vector3(cameraWidth * 0.6f, cameraHeight, 0.0f);
			Vector3 translation = new Vector3(0.0f, -size * 0.75f, 6.0f);
			m_Timer.transform.position = topRightCorner + translation;
		}

		{
			float size = screenHeightPercentage * 0.1f;

			m_FastForwardButtonGameObject.transform.localScale = new Vector3(size, size, 1.0f);

			Vector3 bottomLeftCorner = Camera.main.transform.position + new Vector3(-cameraWidth, -cameraHeight, 0.0f);
			// The fast-forward button is inset one size unit from the bottom-left corner on both
			// axes.
			m_FastForwardButtonGameObject.transform.position = bottomLeftCorner + new Vector3(size, size, 5.0f);
		}

		// The observation popup is laid out only while it is active in the hierarchy.
		if (m_ReperagePopup && m_ReperagePopup.activeInHierarchy)
		{
			float width = CameraManager.ConvertScreenWidthPercentageIntoScale(1.1f) / 12.8f;
			float height = CameraManager.ConvertScreenHeightPercentageIntoScale(1.1f) / 8.0f;

			m_ReperagePopup.transform.localScale = new Vector3(width, height, 1.0f);

			Vector3 topCenter = Camera.main.transform.position + new Vector3(0.0f, cameraHeight, 0.0f);
			Vector3 translation = new Vector3(0.0f, 0.25f, 6.0f);
			m_ReperagePopup.transform.position = topCenter + translation;
		}

		{
			float width = CameraManager.ConvertScreenWidthPercentageIntoScale(1.1f) / 12.8f;
			float height = CameraManager.ConvertScreenHeightPercentageIntoScale(1.1f) / 8.0f;
			
			m_Alert.transform.localScale = new Vector3(width, height, 1.0f);
			
			Vector3 center = Camera.main.transform.position + new Vector3(0.0f, 0.0f, 6.0f);
			m_Alert.transform.position = center;
		}
	}

	public void UpdatePauseScreen()
	{
		if (m_PauseScreen.IsVisible())
		{
			GameManager gameManager = GameManager.Instance;
			// The pause screen is refreshed only while visible; the second argument is whether a
			// Stealer exists, and the third is always false here.
			m_PauseScreen.UpdatePauseScreen(gameManager.GetGameTime(), (gameManager.Stealer != null), false);
		}
	}

	/// <summary>
	/// PauseModeTurnOff mirrors this: it hides the screen and resumes fast forward and all sounds.
	/// </summary>
	public void PauseModeTurnOn()
	{
		m_PauseScreen.Show();

		GameManager.Instance.PauseFastForward();

		SoundManager soundManager = SoundManager.Instance;
		soundManager.PauseAllSounds();

		ChangePauseButtonIcon();
	}

	public void PauseModeTurnOff()
	{
		m_PauseScreen.Hide();

		GameManager.Instance.ResumeFastForward();

		SoundManager soundManager = SoundManager.Instance;
		soundManager.ResumeAllSounds();

		ChangePauseButtonIcon();
	}

	public bool IsPauseButtonClicked(Vector2 contact)
	{
		return m_PauseButtonGameObject.collider2D.OverlapPoint(contact);
	}

	public bool IsFastForwardButtonClicked(Vector2 contact)
	{
		return m_FastForwardButtonGameObject.collider2D.OverlapPoint(contact);
	}

	public void UpdateInGameInventory(InventoryItem[] items)
	{
		m_InGameInventory.UpdateSlots(items);
	}

	public void UpdateInGameTeam(Item[] characters)
	{
		m_InGameTeam.UpdateSlots(characters);
	}

	public void UpdateTimer(string time)
	{
		m_Timer.text = time;
	}

	public Item GetClickedItem(Vector2 contact)
	{
		return m_InGameInventory.GetClickedItem(contact);
	}

	public Item GetClickedCharacter(Vector2 contact)
	{
		return m_InGameTeam.GetClickedCharacter(contact);
	}

	public void Show()
	{
		m_InGameInventory.ShowSlots();
		m_InGameTeam.ShowSlots();
		m_PauseButtonGameObject.SetActive(true);

		ChangePauseButtonIcon();
	}

	/// <summary>
	/// Hide also turns off fast forward, while Show leaves it alone.
	/// </summary>
	public void Hide()
	{
		m_InGameInventory.HideSlots();
		m_InGameTeam.HideSlots();
		m_PauseButtonGameObject.SetActive(false);
		m_FastForwardButtonGameObject.SetActive(false);
	}

	protected void ChangePauseButtonIcon()
	{
		GameManager gameManager = GameManager.Instance;
		// Observation mode takes precedence and shows the buy material; otherwise the icon shows
		// pause while the game runs and play while it doesn't.
		if (gameManager.IsInObservationMode())
		{
			m_PauseButton.material = m_ButtonMaterialBuy;
		}
		else
		{
			if (gameManager.IsRunning())
			{
				m_PauseButton.material = m_ButtonMaterialPause;
			}
			else
			{
				m_PauseButton.material = m_ButtonMaterialPlay;
			}
		}
	}

	public bool IsHomeButtonClicked(Vector2 contact)
	{
		return m_PauseScreen.IsHomeButtonClicked(contact);
	}

	public bool IsBuyButtonClicked(Vector2 contact)
	{
		return m_PauseScreen.IsBuyButtonClicked(contact);
	}

	public bool IsReplayButtonClicked(Vector2 contact)
	{
		return m_PauseScreen.IsReplayButtonClicked(contact);
	}

	public bool IsSoundButtonClicked(Vector2 contact)
	{
		return m_PauseScreen.IsSoundButtonClicked(contact);
	}
	
	public void UpdateSoundButtonState()
	{
		m_PauseScreen.UpdateSoundButtonState();
	}

	public void ShowFastForwardButton()
	{
		m_FastForwardButtonGameObject.SetActive(true);
	}

	public void HideFastForwardButton()
	{
		m_FastForwardButtonGameObject.SetActive(false);
	}

	public void ShowObservationGlasses()
	{
		m_ReperagePopup.SetActive(true);
	}

	public void HideObservationGlasses()
	{
		m_ReperagePopup.SetActive(false);
	}

	/// <summary>
	/// This moves the whole HUD 1000 units left instead of deactivating it, and each call moves it
	/// again.
	/// </summary>
	public void HideHUD()
	{
		transform.Translate(-1000.0f, 0.0f, 0.0f);
	}

	public void ShowCinematic()
	{
		if(m_Cinematic)
		{
			m_Cinematic.SetActive(true);

			m_Cinematic.transform.position = Camera.main.transform.position;
			// The cinematic is placed at the camera and then moved one unit along its own local z.
			m_Cinematic.transform.Translate(0.0f, 0.0f, 1.0f);
		}
	}

	public void HideCinematic()
	{
		if(m_Cinematic)
		{
			m_Cinematic.SetActive(false);
		}
	}
	
	public void SetCinematic(Cinematic cinematic)
	{
		// This replaces any cinematic assigned in the inspector.
		m_Cinematic = cinematic.gameObject;
	}
	
	public void StartAlert()
	{
		// The "Alert" flag on the AlertEffect animator drives the alert; StopAlert clears the same
		// flag.
		m_Alert.GetComponent<Animator>().SetBool("Alert", true);	
	}
	
	public void StopAlert()
	{
		m_Alert.GetComponent<Animator>().SetBool("Alert", false);	
	}
}
