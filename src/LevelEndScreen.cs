/*
 * A singleton end-of-level panel that caches its child texts, buttons and title renderer in Awake
 * and decides arcade mode from the scene name. ShowWinningScreen reads the safe money, bonus and
 * inventory cost from GameManager and shows their total. In arcade mode it also shows the play
 * time; otherwise it lights dollar icons against the level's thresholds. ShowLosingScreen fills in
 * fixed values and hides the Valid button. UpdateLevelEndScreen sizes the panel from the screen
 * height and places it in front of the main camera. The Is...ButtonClicked methods test a point
 * against each button's 2D collider.
 */
using UnityEngine;
using System;

public class LevelEndScreen : Singleton<LevelEndScreen>
{
	protected bool m_ArcadeMode;
	protected Renderer m_WinLose;
	protected TextMesh m_SafeContent;
	protected TextMesh m_BonusContent;
	protected TextMesh m_InventoryContent;
	protected TextMesh m_TotalContent;
	protected TextMesh m_TimeContent;
	protected Renderer m_Kiss;
	protected GameObject m_ReplayButton;
	protected GameObject m_BuyButton;
	protected GameObject m_HomeButton;
	protected GameObject m_ValidButton;
	protected GameObject m_Dollars;
	
	void Awake()
	{
		m_WinLose = transform.FindChild( "Win_Or_Lose" ).renderer;
		m_Dollars = transform.FindChild( "Dollars" ).gameObject;
		m_ReplayButton = transform.FindChild( "Replay_Button" ).gameObject;
		m_BuyButton = transform.FindChild( "Buy_Button" ).gameObject;
		m_HomeButton = transform.FindChild( "Home_Button" ).gameObject;
		m_ValidButton = transform.FindChild( "Valid_Button" ).gameObject;
		m_SafeContent = transform.FindChild( "Safe_Content" ).GetComponent<TextMesh>();
		m_BonusContent = transform.FindChild( "Bonus_Content" ).GetComponent<TextMesh>();
		m_InventoryContent = transform.FindChild( "Inventory_Content" ).GetComponent<TextMesh>();
		m_TotalContent = transform.FindChild( "Total_Content" ).GetComponent<TextMesh>();
		m_TimeContent = transform.FindChild( "Time_Content" ).GetComponent<TextMesh>();

		// Arcade mode is fixed once in Awake from the scene loaded at that moment.
		m_ArcadeMode = ( Application.loadedLevelName == "Level_Arcade" );
	}
	
	public void ShowWinningScreen()
	{
		GameManager gameManager = GameManager.Instance;

		// Change the title
		ChangeWinLoseTitle( true );

		// Update informations only / no icons
		int safeAmount = gameManager.SafeMoney;
		int bonusAmount = gameManager.GetBonusReward();
		int inventoryCost = gameManager.GetInventoryCost();
		// For example, a safe amount of 300, a bonus of 50 and an inventory cost of 120 give a
		// total of 230; the total is negative when the inventory cost exceeds the gains.
		int totalAmount = safeAmount + bonusAmount - inventoryCost;

		m_SafeContent.text = "+ " + safeAmount + " $";
		m_BonusContent.text = "+ " + bonusAmount + " $";
		m_InventoryContent.text = "- " + inventoryCost + " $";
		m_TotalContent.text = totalAmount + " $";

		if( m_ArcadeMode == true )
		{
			TimeSpan timeSpan = TimeSpan.FromSeconds( GameManager.Instance.GetGameTime() );
			// The time uses the same minutes:seconds:milliseconds padding as the level
			// description, so 75.25 seconds shows as "01:15:250".
			string result = string.Format( "{0:00}", timeSpan.Minutes ) + ":" + string.Format( "{0:00}", timeSpan.Seconds ) + ":" + string.Format( "{0:00}", timeSpan.Milliseconds );

			m_TimeContent.text = result;
			// Arcade mode has no thresholds, so the dollar icons are hidden instead.
			m_Dollars.SetActive( false );
		}
		else
		{
			m_TimeContent.text = string.Empty;

			LevelConfig level = Core.Instance.GetLevelConfig( Application.loadedLevelName );
			Animator animator = m_Dollars.GetComponent<Animator>();

			// Dollar0 is lit for any story-mode win; the thresholds are compared against the net
			// total, not the safe amount alone.
			animator.SetBool( "Highlight_Dollar0", true );

			// If we won the first thresold, highlight dollar1 icon
			if( level.m_ThresholdFirst <= totalAmount )
			{
				animator.SetBool( "Highlight_Dollar1", true );

				// If we won the second thresold, highlight dollar2 icon
				if( level.m_ThresholdSecond <= totalAmount )
				{
					animator.SetBool( "Highlight_Dollar2", true );
				}
			}
		}
	}

	public void ShowLosingScreen()
	{
		GameManager gameManager = GameManager.Instance;

		// Change the title
		ChangeWinLoseTitle( false );
		
		// Update informations only / no icons
		m_TimeContent.text = string.Empty;
		// A loss shows literal "0" values with no currency sign, and the total is left blank.
		m_SafeContent.text = "0";
		m_BonusContent.text = "0";
		m_InventoryContent.text = "0";
		m_TotalContent.text = string.Empty;

		if( m_ArcadeMode == true )
		{
			// In story mode the dollars object is left as it is on a loss.
			m_Dollars.SetActive( false );
		}

		// Hide 'Valid' button
		m_ValidButton.SetActive( false );
	}
	
	public void UpdateLevelEndScreen()
	{
		// Scaling on the LevelEndScreen
		float scale = CameraManager.ConvertScreenHeightPercentageIntoScale( 1.0f );
		// The panel scale is derived from the scale for the full screen height (1.0f) divided by a
		// constant.
		float panelScale = scale / 7.31f;
		transform.localScale = new Vector3( panelScale, panelScale, 1.0f );

		// Position in front of the camera
		transform.position = Camera.main.transform.position + new Vector3( 0.0f, 0.0f, 1.0f );
	}

	/// <summary>
	/// The title renderer needs at least two materials: index 0 is made opaque on a win and index 1
	/// on a loss, and the other one is set fully transparent.
	/// </summary>
	protected void ChangeWinLoseTitle( bool won )
	{
		if( won )
		{
			ChangeMaterialVisibility( m_WinLose.materials[0], 1.0f );
			ChangeMaterialVisibility( m_WinLose.materials[1], 0.0f );
		}
		else
		{
			ChangeMaterialVisibility( m_WinLose.materials[0], 0.0f );
			ChangeMaterialVisibility( m_WinLose.materials[1], 1.0f );
		}
	}

	protected void ChangeMaterialVisibility( Material material, float alpha )
	{
		// Color is a struct, so the modified copy must be written back to material.color for the
		// change to take effect.
		Color color = material.color;
		color.a = alpha;
		material.color = color;
	}

	protected void ChangeMaterialGreyScale( Material material, float greyScale )
	{
		// Setting r, g and b to the same value gives a grey tint while keeping the material's
		// alpha.
		Color color = material.color;
		color.r = greyScale;
		color.g = greyScale;
		color.b = greyScale;
		material.color = color;
	}

	public bool IsHomeButtonClicked( Vector2 contact )
	{
		// Unlike the Valid button, the Home, Buy and Replay checks ignore whether the button is
		// active.
		return m_HomeButton.collider2D.OverlapPoint( contact );
	}

	public bool IsBuyButtonClicked( Vector2 contact )
	{
		return m_BuyButton.collider2D.OverlapPoint( contact );
	}
	
	public bool IsReplayButtonClicked( Vector2 contact )
	{
		return m_ReplayButton.collider2D.OverlapPoint( contact );
	}
	
	public bool IsValidButtonClicked( Vector2 contact )
	{
		return m_ValidButton.activeSelf && m_ValidButton.collider2D.OverlapPoint( contact );
	}
}
