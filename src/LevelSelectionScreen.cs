/*
 * Drives the story-mode level picker: a row of chapter buttons, a carousel of four level icons and
 * a description panel for the chosen level. Awake caches child objects and the five slot
 * positions, Start picks the opening chapter from MainMenusManager.PreSelectedLevel, and
 * MainMenusManager then calls ManageContact with touch input and UpdateMenu once per frame. Each
 * icon gets a target slot in m_LevelIconTargets, which UpdateMenu slides toward or
 * ChangeIconPositionDependingOnSelection snaps to. A chosen level is exposed through
 * ClickedLevelName, which MainMenusManager polls to start loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelSelectionScreen : Singleton<LevelSelectionScreen>
{
	#region fields

	/// <summary>
	/// Slots of the carousel, used as indexes into m_LevelIconPositions; an icon's slot is relative
	/// to the selected level, so icon i sits in CURRENT when i is the selected index.
	/// </summary>
	protected enum LevelIconPosition
	{
		PREVIOUS_RESERVE = 0,
		PREVIOUS = 1,
		CURRENT = 2,
		NEXT = 3,
		NEXT_RESERVE = 4
	}

	// Menu elements
	protected MenuMainButtonMode m_ButtonBack;

	protected ChapterSelection m_ChapterSelection;
	protected LevelDescription m_LevelDescription;

	/// <summary>
	/// Holds exactly four icons, and the carousel code caps icon indexes at 3 to match, so one icon
	/// stands for each of a chapter's first four levels.
	/// </summary>
	protected LevelIcon[] m_LevelIcons;
	/// <summary>
	/// World positions of the five slots, read once from the Position0 to Position4 children in
	/// LevelIconPosition order.
	/// </summary>
	protected Vector3[] m_LevelIconPositions;
	/// <summary>
	/// Slot each icon is moving toward; UpdateMenu closes the gap every frame.
	/// </summary>
	protected LevelIconPosition[] m_LevelIconTargets;

	protected GameObject m_ValidateButton;

	// Other information
	protected Chapter m_SelectedChapter;

	protected int m_SelectedLevelIndex;
	/// <summary>
	/// Set on the first non-zero slide and cleared on a click or when sliding stops, so one swipe
	/// gesture moves the selection by at most one level.
	/// </summary>
	protected bool m_IsSlidingAlreadyDetected;
	protected bool m_IsAnimated;
	protected bool m_IslevelLoading;

	#endregion fields

	#region mono

	private void Awake()
	{
		m_ButtonBack = transform.FindChild("Button_Back").GetComponent<MenuMainButtonMode>();
		m_ChapterSelection = transform.FindChild("ChapterButtons").GetComponent<ChapterSelection>();
		m_LevelDescription = transform.FindChild("Level").GetComponent<LevelDescription>();
		m_ValidateButton = transform.FindChild("ValidateButton").gameObject;
		m_LevelIcons = new LevelIcon[4];
		m_LevelIconTargets = new LevelIconPosition[4];
		m_LevelIconPositions = new Vector3[5];

		// Initialize menu elements
        Transform levelIconPositionsParent = transform.FindChild("LevelIcons/Positions");
		for (int levelIconIndex = 0; levelIconIndex < 5; levelIconIndex++)
		{
			m_LevelIconPositions[levelIconIndex] = levelIconPositionsParent.FindChild("Position" + levelIconIndex).position;
		}

		Transform levelIconsParent = transform.FindChild("LevelIcons/Icons");
		for(int levelIconIndex = 0; levelIconIndex < 4; levelIconIndex++)
		{
			m_LevelIcons[levelIconIndex] = levelIconsParent.FindChild("Icon" + levelIconIndex).GetComponent<LevelIcon>();
			// Every icon starts in the far right reserve slot until Start and
			// ChangeIconPositionDependingOnSelection give it a real target.
			m_LevelIcons[levelIconIndex].transform.position = m_LevelIconPositions[(int)LevelIconPosition.NEXT_RESERVE];
		}

		// Initialize parameters
		m_IsSlidingAlreadyDetected = false;
		m_IslevelLoading = false;
	}

	private void Start()
	{
		// Initialize chapter icons (locking value)
		m_ChapterSelection.Initialize();

		Core core = Core.Instance;

		// Non-empty only when MainMenusManager.Awake kept a level name from an earlier scene, so
		// the menu reopens on that level's chapter with its theme.
		if(MainMenusManager.PreSelectedLevel != string.Empty)
		{
			m_SelectedChapter = core.GetParentChapter(MainMenusManager.PreSelectedLevel);
			// IndexOf gives the level's place in the chapter, which is also the index of its icon.
			m_SelectedLevelIndex = m_SelectedChapter.m_LevelsName.IndexOf(MainMenusManager.PreSelectedLevel);

			// Chapters named DON share the Miami theme; a chapter name not listed here leaves the
			// current theme playing.
			if(m_SelectedChapter.m_Name == "MIAMI" || m_SelectedChapter.m_Name == "DON")
			{
				Singleton<MenuMainSoundManager>.Instance.PlayMiamiTheme();
			}
			else if(m_SelectedChapter.m_Name == "BERLIN")
			{
				Singleton<MenuMainSoundManager>.Instance.PlayBerlinTheme();
			}
			else if(m_SelectedChapter.m_Name == "TOKYO")
			{
				Singleton<MenuMainSoundManager>.Instance.PlayTokyoTheme();
			}
		}
		else
		{
			m_SelectedChapter = core.Chapters[m_SelectedLevelIndex];
			m_SelectedLevelIndex = 0;
		}

		m_ChapterSelection.UpdateChapterIcon(m_SelectedChapter);

        m_LevelIcons[m_SelectedLevelIndex].transform.position = m_LevelIconPositions[(int)LevelIconPosition.NEXT];
		// This call sets every icon's target and moves it straight there, so the opening layout
		// appears without sliding.
		ChangeIconPositionDependingOnSelection();

		InitializeLevelIcons();

		ShowLevelDescription();
		// Targets already match what ChangeIconPositionDependingOnSelection set, so this only
		// re-applies them around the selected index.
		AnimateLevelIcon(true);
	}

	#endregion mono

	#region update

	/// <summary>
	/// Called for any interaction while the story menu is active, including slides as well as
	/// clicks. Once the back button starts animating, all further input is ignored until
	/// MainMenusManager reads IsBackButtonClicked.
	/// </summary>
	public void ManageContact(Vector2 contact)
	{
		if(!m_ButtonBack.IsAnimated)
		{
			if(m_ButtonBack.IsClicked(contact))
			{
				m_ButtonBack.StartClickAnimation();
			}
			else
			{
				InputManager inputManager = Singleton<InputManager>.Instance;
				if(inputManager.IsClicking())
				{
                    // The contact is read again from the input manager here, so the position
                    // passed in is only used for the back button test.
                    contact = inputManager.GetWorldSpaceInteractionPosition();                    

					// Clicking on the validate button immediatly loads the selected level
					if(m_ValidateButton.collider2D.OverlapPoint(contact) 
                        || (HasSelectedLevelIconReachTarget() && IsSelectedLevelIconClicked(contact)))
					{
						// Setting this is the whole hand-off; MainMenusManager sees a non-null
						// name on its next Update and starts loading.
						ClickedLevelName = m_LevelDescription.Level.m_Scene;
					}
					else
					{
						// Click on chapter buttons allows user to select another chapter
						ChapterIcon chapterIconClicked = m_ChapterSelection.GetClickedChapter(contact);
						if(chapterIconClicked != null && chapterIconClicked.Chapter != m_SelectedChapter)
						{
                            m_SelectedChapter = chapterIconClicked.Chapter;
							// Switching chapters always starts at its first level and snaps the
							// icons without animation.
							m_SelectedLevelIndex = 0;

                            if(m_SelectedChapter.m_Name == "MIAMI" || m_SelectedChapter.m_Name == "DON")
							{
                                Singleton<MenuMainSoundManager>.Instance.PlayMiamiTheme();
							}
							else if(m_SelectedChapter.m_Name == "BERLIN")
							{
                                Singleton<MenuMainSoundManager>.Instance.PlayBerlinTheme();
							}
							else if(m_SelectedChapter.m_Name == "TOKYO")
							{
                                Singleton<MenuMainSoundManager>.Instance.PlayTokyoTheme();
							}

							m_ChapterSelection.UpdateChapterIcon(m_SelectedChapter);

							// InitializeLevelIcons must run before the snap: it loads the new
							// chapter's icons and lock flags, and the following call then sets the
							// hidden flag of all four icons.
							InitializeLevelIcons();
							ChangeIconPositionDependingOnSelection();
							ShowLevelDescription();
						}
					}

					m_IsSlidingAlreadyDetected = false;
				}
				else if(inputManager.IsSliding() && !m_IsSlidingAlreadyDetected)
				{
					float slideX = inputManager.GetSlide().x;
					if(slideX != 0F)
					{
						// Only change selected level once per frame
						// (even if we're doing several slides in the same frame)
						m_IsSlidingAlreadyDetected = true;

						// Slider to the right goes to PREVIOUS                    
						if(slideX >= 0F)
						{
							// A swipe to the right only moves on when the next level exists in the
							// chapter and its icon is not locked; for example with index 1 in a
							// three-level chapter it can go to 2, but never past 2.
							if(m_SelectedLevelIndex < m_SelectedChapter.m_LevelsName.Count - 1 && !m_LevelIcons[m_SelectedLevelIndex + 1].IsLocked)
							{
								m_SelectedLevelIndex++;
								ShowLevelDescription();                        
								AnimateLevelIcon(true);
							}
						}
						// Slider to the left goes to NEXT
						else if(m_SelectedLevelIndex > 0)
						{
							m_SelectedLevelIndex--;
							ShowLevelDescription();                        
							AnimateLevelIcon(false);
						}
					}
				}
				else if(!inputManager.IsSliding())
				{
					m_IsSlidingAlreadyDetected = false;
				}
			}
		}
	}

	/// <summary>
	/// Moves each icon along x only, at 20 units per second, toward its target slot. The step is
	/// cut to the remaining distance so icons land exactly: at 50 fps the step is 0.4, and an icon
	/// 0.25 away moves 0.25 and stops. The sign flips when the icon is right of its target.
	/// </summary>
	public void UpdateMenu()
	{
		float deltaX = 20F * Time.deltaTime;
		for(int iconIndex = 0 ; iconIndex < m_LevelIcons.Length ; iconIndex++)
		{
			float iconDeltaX = deltaX;
			Vector3 currentIconPosition = m_LevelIcons[iconIndex].transform.position;
			Vector3 targetIconPosition = m_LevelIconPositions[(int) m_LevelIconTargets[iconIndex]];

			float distance = (currentIconPosition - targetIconPosition).magnitude;
			// Target has been reach this frame
			if(distance < iconDeltaX)
			{
				iconDeltaX = distance;
			}

			Vector3 deltaGlobalPosition = new Vector3(iconDeltaX, 0F, 0F);
			if(currentIconPosition.x > targetIconPosition.x)
			{
				deltaGlobalPosition *= -1F;
			}

			m_LevelIcons[iconIndex].transform.position += deltaGlobalPosition;
		}
	}

	#endregion update

	#region private

	protected void ShowLevelDescription()
	{
		Core core = Core.Instance;

		// Select level
		string levelName = m_SelectedChapter.m_LevelsName[m_SelectedLevelIndex];
		LevelConfig level = core.GetLevelConfig(levelName);
		m_LevelDescription.Level = level;
	}

	/// <summary>
	/// Sets targets only; icons then slide under UpdateMenu. When moving left the icon two places
	/// back is sent to the left reserve slot, and when moving right the icon two places ahead goes
	/// to the right reserve slot, so icons leaving view slide off the correct side.
	/// </summary>
	protected void AnimateLevelIcon(bool toTheLeft)
	{
		if(toTheLeft)
		{
			if(m_SelectedLevelIndex > 0)
			{
				if(m_SelectedLevelIndex > 1)
				{
					SetLevelIconToPosition(m_SelectedLevelIndex - 2, LevelIconPosition.PREVIOUS_RESERVE);
				}

				SetLevelIconToPosition(m_SelectedLevelIndex - 1, LevelIconPosition.PREVIOUS);
			}

			SetLevelIconToPosition(m_SelectedLevelIndex, LevelIconPosition.CURRENT);

			// Index 3 is the last icon, so nothing exists to its right.
			if(m_SelectedLevelIndex < 3)
			{
				SetLevelIconToPosition(m_SelectedLevelIndex + 1, LevelIconPosition.NEXT);
			}
		}
		else
		{
			if(m_SelectedLevelIndex < 3)
			{
				if(m_SelectedLevelIndex < 2)
				{
					SetLevelIconToPosition(m_SelectedLevelIndex + 2, LevelIconPosition.NEXT_RESERVE);
				}

				SetLevelIconToPosition(m_SelectedLevelIndex + 1, LevelIconPosition.NEXT);
			}

			SetLevelIconToPosition(m_SelectedLevelIndex, LevelIconPosition.CURRENT);

			if(m_SelectedLevelIndex > 0)
			{
				SetLevelIconToPosition(m_SelectedLevelIndex - 1, LevelIconPosition.PREVIOUS);
			}
		}
	}

	/// <summary>
	/// Indexes above 3 are dropped, which lets callers pass selected+2 or selected+3 without bounds
	/// checks; callers guard against negative indexes themselves.
	/// </summary>
	protected void SetLevelIconToPosition(int levelIconIndex, LevelIconPosition position)
	{
		if(levelIconIndex <= 3)
		{
			m_LevelIconTargets[levelIconIndex] = position;
		}
	}

	/// <summary>
	/// Places icons around the selected index and moves them there at once. For index 0: icon 0
	/// CURRENT, icon 1 NEXT, icons 2 and 3 NEXT_RESERVE. For index 3: icon 1 PREVIOUS_RESERVE, icon
	/// 2 PREVIOUS, icon 3 CURRENT, while icon 0 keeps whatever target it had before.
	/// </summary>
	protected void ChangeIconPositionDependingOnSelection()
	{
		if(m_SelectedLevelIndex > 1)
		{
			SetLevelIconToPosition(m_SelectedLevelIndex - 2, LevelIconPosition.PREVIOUS_RESERVE);
		}

		if(m_SelectedLevelIndex > 0)
		{
			SetLevelIconToPosition(m_SelectedLevelIndex - 1, LevelIconPosition.PREVIOUS);
		}

		SetLevelIconToPosition(m_SelectedLevelIndex, LevelIconPosition.CURRENT);

		if(m_SelectedLevelIndex < 3)
		{
			SetLevelIconToPosition(m_SelectedLevelIndex + 1, LevelIconPosition.NEXT);
		}

		if(m_SelectedLevelIndex < 2)
		{
			SetLevelIconToPosition(m_SelectedLevelIndex + 2, LevelIconPosition.NEXT_RESERVE);
			SetLevelIconToPosition(m_SelectedLevelIndex + 3, LevelIconPosition.NEXT_RESERVE);
		}

		for(int levelIconIndex = 0 ; levelIconIndex < m_LevelIcons.Length ; levelIconIndex++)
		{
			// Icons beyond the chapter's level count are hidden, so a two-level chapter shows only
			// icons 0 and 1.
			m_LevelIcons[levelIconIndex].IsHidden = levelIconIndex >= m_SelectedChapter.m_LevelsName.Count;
			m_LevelIcons[levelIconIndex].transform.position = m_LevelIconPositions[(int) m_LevelIconTargets[levelIconIndex]];
		}
	}

	/// <summary>
	/// Loads the icon image and lock flag for each of the chapter's first four levels; the global
	/// unlock switch overrides any stored lock. It only ever hides icons, leaving visible ones to
	/// ChangeIconPositionDependingOnSelection.
	/// </summary>
	protected void InitializeLevelIcons()
	{
		Core core = Core.Instance;
		IList<string> levelNames = m_SelectedChapter.m_LevelsName;

		for(int levelIconIndex = 0 ; levelIconIndex < 4 ; levelIconIndex++)
		{
			if(levelIconIndex < levelNames.Count)
			{
				LevelConfig level = core.GetLevelConfig(levelNames[levelIconIndex]);
				StoryLevelStats levelStats = core.GetStoryLevelStats(levelNames[levelIconIndex]);
				m_LevelIcons[levelIconIndex].IsLocked = !MainMenusManager.UnlockAllLevels && levelStats.Lock;
				m_LevelIcons[levelIconIndex].SetIcon(level.m_Icon);
			}
			else
			{
				m_LevelIcons[levelIconIndex].IsHidden = true;
			}
		}
	}

	/// <summary>
	/// Walks the chapter's levels in order and returns either the index just before the first
	/// locked icon or the selected index, whichever comes first; for example with icon 2 locked and
	/// level 3 selected it returns 1. Lock state is read from the icons, so InitializeLevelIcons
	/// must have run first.
	/// </summary>
	protected int GetLastPlayableLevelIndex()
	{
		Core core = Core.Instance;
		IList<string> levelNames = m_SelectedChapter.m_LevelsName;

		int levelIndex;
		for(levelIndex = 0 ; levelIndex < levelNames.Count ; levelIndex++)
		{
			StoryLevelStats levelStats = core.GetStoryLevelStats(levelNames[levelIndex]);
			if(!MainMenusManager.UnlockAllLevels && m_LevelIcons[levelIndex].IsLocked)
			{
				return levelIndex - 1;
			}

			if(levelIndex == m_SelectedLevelIndex)
			{
				return levelIndex;
			}
		}

		// Reached only when the loop found neither a locked level nor the selection, for example
		// when the selected index is past the list.
		if(levelIndex == levelNames.Count)
		{
			return levelNames.Count - 1;
		}

		return 0;
	}

	protected bool IsSelectedLevelIconClicked(Vector2 contact)
	{
		return m_LevelIcons[m_SelectedLevelIndex].IsClicked(contact);
	}

	/// <summary>
	/// Vector2.Distance drops z, so only the on-screen offset of the selected icon is compared
	/// against 0.1.
	/// </summary>
	protected bool HasSelectedLevelIconReachTarget()
	{
		Vector3 currentIconPosition = m_LevelIcons[m_SelectedLevelIndex].transform.position;
        Vector3 targetIconPosition = m_LevelIconPositions[(int)m_LevelIconTargets[m_SelectedLevelIndex]];

        return Vector2.Distance(currentIconPosition, targetIconPosition) <= 0.1F;
	}

	#endregion private

	#region public

	public bool IsBackButtonClicked
	{
		// Reading IsAnimationFinished resets the button to idle, so this is true for just one read
		// after the click animation ends.
		get { return m_ButtonBack.IsAnimated && m_ButtonBack.IsAnimationFinished; }
	}

	/// <summary>
	/// Stays null until a level is chosen.
	/// </summary>
	public string ClickedLevelName { get; set; }

    /// <summary>
    /// Called by MenuMain after the unlock-all switch flips; it resets to the first chapter and
    /// level and reloads lock flags so the carousel matches the new state.
    /// </summary>
    public void UpdateLockingState()
    {
		Core core = Core.Instance;
		m_SelectedChapter = core.Chapters[0];
		m_SelectedLevelIndex = 0;

		m_ChapterSelection.UpdateLockingState();

		m_ChapterSelection.UpdateChapterIcon(m_SelectedChapter);

		InitializeLevelIcons();
		ChangeIconPositionDependingOnSelection();
		ShowLevelDescription();
    }

	#endregion public
}
