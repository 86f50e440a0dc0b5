/*
 * Top-level menu state machine that routes input and per-frame updates to one child menu at a time
 * and drives the root Animator to show that menu. Update feeds touches to the active menu, then
 * polls that menu's one-shot button properties to change state or pick a level. Setting
 * LevelToLoadName moves to LOADING, where no menu gets input, and OnLoadingScreen performs the
 * actual scene load. Two static members, PreSelectedLevel and UnlockAllLevels, carry state across
 * scenes and are read by LevelSelectionScreen.
 */
using UnityEngine;

public class MainMenusManager : MonoBehaviour
{
    #region fields

    protected enum MenuType
    {
        MAIN,
        STORY,
        HIGHSCORES,
        CREDIT,
        LOADING
    }

    protected Animator m_Animator;

    // Game elements
    protected MenuMain m_MenuMain;

    protected MenuCredit m_MenuCredit;
    protected MenuHighscores m_MenuHighscores;
    protected LevelSelectionScreen m_MenuStory;

    protected string m_LevelToLoadName;

    // Animators elements
    protected MenuType m_MenuCurrent;
    
    #endregion fields

    #region static fields

    /// <summary>
    /// A story level name kept here makes the menu reopen on the story screen with that level
    /// selected.
    /// </summary>
    public static string PreSelectedLevel = string.Empty;

    #endregion static fields

    #region mono

    protected void Awake()
    {
        m_Animator = GetComponent<Animator>();

        // Initialize game elements
        m_MenuMain = GetComponentInChildren<MenuMain>();
        m_MenuCredit = GetComponentInChildren<MenuCredit>();
        m_MenuStory = GetComponentInChildren<LevelSelectionScreen>();
        m_MenuHighscores = GetComponentInChildren<MenuHighscores>();

        // Unity runs this Awake before LevelSelectionScreen.Start, so clearing an arcade or empty
        // value here means the story screen starts on its default chapter.
        if (PreSelectedLevel != string.Empty && PreSelectedLevel != "Level_Arcade")
        {
            m_Animator.SetBool("Story", true);
            m_MenuCurrent = MenuType.STORY;
        }
        else
        {
            PreSelectedLevel = string.Empty;
            m_MenuCurrent = MenuType.MAIN;
        }
    }

    protected void Update()
    {
        InputManager inputManager = Singleton<InputManager>.Instance;
        // Input is refreshed once per frame here, before any menu queries it.
        inputManager.UpdateInput();

        if (inputManager.IsInteracting())
        {
            Vector2 contact = inputManager.GetWorldSpaceInteractionPosition();
            switch(m_MenuCurrent)
            {
                case MenuType.MAIN:
                    if (inputManager.IsClicking())
                    {
                        m_MenuMain.ManageContact(contact);
                    }
                    break;
                case MenuType.STORY:
                    // The story screen receives every interaction, not just clicks, because it
                    // also handles swipes.
                    m_MenuStory.ManageContact(contact);
                    break;
                case MenuType.CREDIT:
                    if (inputManager.IsClicking())
                    {
                        m_MenuCredit.ManageContact(contact);
                    }
                    break;
                case MenuType.HIGHSCORES:
                    if (inputManager.IsClicking())
                    {
                        m_MenuHighscores.ManageContact(contact);
                    }
                    break;
            }
        }

        // State checks come after input so a button whose animation finished this frame is handled
        // right away. Each IsXButtonClicked read consumes the finished state, so the else-if order
        // means one transition per frame.
        if (m_MenuCurrent == MenuType.MAIN)
        {
            if (m_MenuMain.IsArcadeButtonClicked)
            {
                Debug.Log("\"Arcade\" button clicked");
                LevelToLoadName = "Level_Arcade";
            }
            else if (m_MenuMain.IsStoryButtonClicked)
            {
                Debug.Log("\"Story\" button clicked");
                m_Animator.SetBool("Story", true);                
                m_MenuCurrent = MenuType.STORY;
            }
            else if (m_MenuMain.IsHighscoresButtonClicked)
            {
                Debug.Log("\"Highscores\" button clicked");
                m_Animator.SetBool("Highscores", true);                
                m_MenuCurrent = MenuType.HIGHSCORES;
            }
            else if (m_MenuMain.IsCreditButtonClicked)
            {
                Debug.Log("\"Credit\" button clicked");
                m_Animator.SetBool("Credit", true);
                m_MenuCurrent = MenuType.CREDIT;
            }
            else
            {
                // Only reached when no button finished its animation this frame.
                m_MenuMain.UpdateMenu();
            }
        }
        else if (m_MenuCurrent == MenuType.STORY)
        {
            if (m_MenuStory.IsBackButtonClicked)
            {
                Debug.Log("\"Back\" button clicked");
                m_Animator.SetBool("Story", false);
                m_MenuCurrent = MenuType.MAIN;
            }
            else if (m_MenuStory.ClickedLevelName != null)
            {
                LevelToLoadName = m_MenuStory.ClickedLevelName;
            }
            else
            {
                m_MenuStory.UpdateMenu();
            }
        }
        else if (m_MenuCurrent == MenuType.HIGHSCORES)
        {
            if (m_MenuHighscores.IsBackButtonClicked)
            {
                Debug.Log("\"Back\" button clicked");
                m_Animator.SetBool("Highscores", false);
                m_MenuCurrent = MenuType.MAIN;
            }
            else
            {
                m_MenuHighscores.UpdateMenu();
            }
        }
        else if (m_MenuCurrent == MenuType.CREDIT)
        {
            if (m_MenuCredit.IsBackButtonClicked)
            {
                Debug.Log("\"Back\" button clicked");
                m_Animator.SetBool("Credit", false);
                m_MenuCurrent = MenuType.MAIN;
            }
            else
            {
                m_MenuCredit.UpdateMenu();
            }
        }
    }

    #endregion mono

    #region event

    /// <summary>
    /// Assigning a name also starts the loading animation and leaves the menus idle, since no case
    /// in Update handles LOADING.
    /// </summary>
    protected string LevelToLoadName
    {
        get { return m_LevelToLoadName;  }
        set
        {
            m_LevelToLoadName = value;

            m_Animator.SetBool("Loading", true);
            m_MenuCurrent = MenuType.LOADING;
        }
    }

    /// <summary>
    /// Loads the scene whose name was last assigned to LevelToLoadName.
    /// </summary>
    protected void OnLoadingScreen()
    {
        Application.LoadLevel(m_LevelToLoadName);
    }
    
    #endregion event

    /// <summary>
    /// Read by LevelSelectionScreen to ignore stored level locks; MenuMain toggles it.
    /// </summary>
    public static bool UnlockAllLevels { get; set; }
}
