/*
 * In-game pause overlay showing the elapsed time and whether the level's diamond and kiss items
 * are shown, with replay, buy, home and sound buttons. Awake caches its children and hides the
 * overlay; Show places it in front of the main camera and UpdatePauseScreen refreshes its contents
 * and scale. Button tests take a world-space contact point and return whether that button's
 * collider contains it, leaving the response to the caller.
 */
using System;
using UnityEngine;

public class PauseScreen : BaseClass
{
	#region fields

	// Game elements
	protected TextMesh m_TimeContent;

	protected Renderer m_Diamond;
	protected Renderer m_Kiss;

	protected GameObject m_ReplayButton;
	protected GameObject m_BuyButton;
	protected GameObject m_HomeButton;

	// Components
    protected PauseScreenButtonSound m_ButtonSound;	

	#endregion fields

	#region mono

	private void Awake()
    {
		// Initialize game elements
		m_TimeContent = transform.FindChild("Time_Content").GetComponent<TextMesh>();

		m_Diamond = transform.FindChild("Diamond").GetComponent<Renderer>();
		m_Kiss = transform.FindChild("Kiss").GetComponent<Renderer>();

		m_ReplayButton = transform.FindChild("Replay_Button").gameObject;
        m_BuyButton = transform.FindChild("Buy_Button").gameObject;
		m_HomeButton = transform.FindChild("Home_Button").gameObject;

        m_ButtonSound = transform.FindChild("Sound_Button").GetComponent<PauseScreenButtonSound>();

		Hide();
	}

	#endregion mono

	#region private

	/// <summary>
	/// The renderer has two materials and visibility swaps their alpha: shown makes material 1
	/// opaque and material 0 clear, hidden does the reverse.
	/// </summary>
	protected void ChangeDiamondVisibility(bool isVisible)
	{
		if(isVisible)
		{
			ChangeMaterialVisibility(m_Diamond.materials[0], 0F);
			ChangeMaterialVisibility(m_Diamond.materials[1], 1F);
		}
		else
		{
			ChangeMaterialVisibility(m_Diamond.materials[0], 1F);
			ChangeMaterialVisibility(m_Diamond.materials[1], 0F);
		}
	}
	
	protected void ChangeKissVisibility(bool isVisible)
	{
		if(isVisible)
		{
			ChangeMaterialVisibility(m_Kiss.materials[0], 0F);
			ChangeMaterialVisibility(m_Kiss.materials[1], 1F);
		}
		else
		{
			ChangeMaterialVisibility(m_Kiss.materials[0], 1F);
			ChangeMaterialVisibility(m_Kiss.materials[1], 0F);
		}
	}

	/// <summary>
	/// Minutes, seconds and milliseconds come from TimeSpan parts, so hours are dropped. For
	/// example 75.25 s gives "01:15:250", since milliseconds can show three digits.
	/// </summary>
	protected void ShowTime(float time)
	{
		TimeSpan timeSpan = TimeSpan.FromSeconds(time);
        m_TimeContent.text = string.Format("{0:00}", timeSpan.Minutes) + ":" + string.Format("{0:00}", timeSpan.Seconds) + ":" + string.Format("{0:00}", timeSpan.Milliseconds);
	}

	#endregion private

	#region public

	public void UpdatePauseScreen(float time, bool isDiamondVisible, bool isKissVisible)
	{
		// Show diamond if current level have one
		ChangeDiamondVisibility(isDiamondVisible);

		// Show kiss if current level have one
		ChangeKissVisibility(isKissVisible);

		// Show the time 
		ShowTime(time);

		// Manage scale on mobile device
		float scaleValue = CameraManager.ConvertScreenHeightPercentageIntoScale(1F);
		// The overlay scales with the camera's value for 100% of screen height; a value of 14.62
		// gives a scale of 2.
		float scale = scaleValue / 7.31F;
        transform.localScale = new Vector3(scale, scale, 1F);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        // Placed 5.5 units along z from the main camera each time, so it follows the camera
        // wherever it is.
        transform.position = Camera.main.transform.position + new Vector3(0F, 0F, 5.5F);
        gameObject.SetActive(true);
    }

    public bool IsHomeButtonClicked(Vector2 contact)
    {
        return m_HomeButton.collider2D.OverlapPoint(contact);
    }
	
	public bool IsBuyButtonClicked(Vector2 contact)
    {
        return m_BuyButton.collider2D.OverlapPoint(contact);
    }

    public bool IsReplayButtonClicked(Vector2 contact)
    {
        return m_ReplayButton.collider2D.OverlapPoint(contact);
    }

    public bool IsSoundButtonClicked(Vector2 contact)
    {
        return m_ButtonSound.IsClicked(contact);
    }

    public void UpdateSoundButtonState()
    {
        m_ButtonSound.IsSoundOn = SoundManager.IsMusicOn;
    }

    public bool IsVisible()
    {
        // activeSelf reflects only this object's own flag, which Show and Hide set.
        return gameObject.activeSelf;
    }

    /// <summary>
    /// Material colors are structs, so the color is copied, changed and assigned back.
    /// </summary>
    protected void ChangeMaterialVisibility(Material material, float alpha)
    {
        Color c = material.color;
        c.a = alpha;
        material.color = c;
    }

	#endregion
}
