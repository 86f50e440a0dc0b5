/*
 * Main menu page: routes a click to the first button under it, either starting a mode button's
 * click animation or toggling music or the unlock-all switch directly. MainMenusManager later
 * polls the Is...ButtonClicked properties to learn when a mode button's animation has finished.
 * Music state is shared through SoundManager.IsMusicOn and mirrored to the button and the menu
 * theme player.
 */
using UnityEngine;

public class MenuMain : MonoBehaviour
{
    #region fields

    // Menu buttons
    protected MenuMainButtonMode m_ButtonArcade;
    protected MenuMainButtonMode m_ButtonStory;
    protected MenuMainButtonMode m_ButtonCredit;
    protected MenuMainButtonMode m_ButtonHighscores;

    protected MenuMainButtonSound m_ButtonSound;
    protected Transform m_ButtonUnlockAll;    
    
    #endregion fields

    #region mono

    protected void Awake()
    {
        m_ButtonArcade = transform.FindChild("Button_Arcade").GetComponent<MenuMainButtonMode>();
        m_ButtonStory = transform.FindChild("Button_Story").GetComponent<MenuMainButtonMode>();
        m_ButtonCredit = transform.FindChild("Button_Credit").GetComponent<MenuMainButtonMode>();
        m_ButtonHighscores = transform.FindChild("Button_Highscores").GetComponent<MenuMainButtonMode>();

        m_ButtonSound = transform.FindChild("Button_Sound").GetComponent<MenuMainButtonSound>();
        // Only a Transform is kept; its 2D collider is tested for clicks and its Animator shows
        // the unlocked state.
        m_ButtonUnlockAll = transform.FindChild("Menu_Main_Unlocker");
    }

    #endregion mono

    #region update

    public void ManageContact(Vector2 contact)
    {
        // While one mode button plays its click animation, other clicks are ignored so only one
        // menu transition starts.
        if (!m_ButtonArcade.IsAnimated && !m_ButtonStory.IsAnimated && !m_ButtonCredit.IsAnimated && !m_ButtonHighscores.IsAnimated)
        {
            if (m_ButtonArcade.IsClicked(contact))
            {
                m_ButtonArcade.StartClickAnimation();
            }
            else if (m_ButtonStory.IsClicked(contact))
            {
                m_ButtonStory.StartClickAnimation();
            }
            else if (m_ButtonCredit.IsClicked(contact))
            {
                m_ButtonCredit.StartClickAnimation();
            }
            else if (m_ButtonHighscores.IsClicked(contact))
            {
                m_ButtonHighscores.StartClickAnimation();
            }
            else if (m_ButtonSound.IsClicked(contact))
            {
                // The global music flag is flipped first, and the button and theme player are then
                // both set from it, so all three stay in step.
                SoundManager.IsMusicOn = !SoundManager.IsMusicOn;
                m_ButtonSound.IsSoundOn = SoundManager.IsMusicOn;
                Singleton<MenuMainSoundManager>.Instance.IsSoundPaused = !m_ButtonSound.IsSoundOn;
            }
            else if(m_ButtonUnlockAll.collider2D.OverlapPoint(contact))
            {
                // Flipping the static flag and then refreshing the level selection screen shows
                // the change at once, even though that screen is not on view.
                MainMenusManager.UnlockAllLevels = !MainMenusManager.UnlockAllLevels;
                m_ButtonUnlockAll.GetComponent<Animator>().SetBool("Unlock", MainMenusManager.UnlockAllLevels);
                Singleton<LevelSelectionScreen>.Instance.UpdateLockingState();
            }            
        }                
    }

    public void UpdateMenu()
    {

    }

    #endregion update

    #region public

    /// <summary>
    /// True once, on the read right after the arcade button's click animation ends, because
    /// IsAnimationFinished resets the button.
    /// </summary>
    public bool IsArcadeButtonClicked
    {
        get { return m_ButtonArcade.IsAnimated && m_ButtonArcade.IsAnimationFinished; }
    }

    public bool IsStoryButtonClicked
    {
        get { return m_ButtonStory.IsAnimated && m_ButtonStory.IsAnimationFinished; }
    }

    public bool IsCreditButtonClicked
    {
        get { return m_ButtonCredit.IsAnimated && m_ButtonCredit.IsAnimationFinished; }
    }

    public bool IsHighscoresButtonClicked
    {
        get { return m_ButtonHighscores.IsAnimated && m_ButtonHighscores.IsAnimationFinished; }
    }

    #endregion public
}
