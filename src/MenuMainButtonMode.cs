/*
 * Tracks one menu button through a click animation as a three-step state: StartClickAnimation
 * moves idle to running, OnClickAnimationFinished moves running to finished, and reading
 * IsAnimationFinished moves finished back to idle. Menus use IsAnimated to block other input until
 * the finished state has been read.
 */
using UnityEngine;

public class MenuMainButtonMode : MonoBehaviour
{
    #region fields

    protected enum ButtonState
    {
        NONE,
        RUN,
        FINISH
    }

    // Main objects
    protected ButtonState m_StateCurrent;

    protected Animator m_Animator;

    #endregion fields

    #region mono

    protected void Awake()
    {
        m_Animator = GetComponent<Animator>();
        m_StateCurrent = ButtonState.NONE;
    }

    #endregion mono

    #region update

    public bool IsClicked(Vector2 contact)
    {
        return collider2D.OverlapPoint(contact);
    }

    /// <summary>
    /// Ignored unless idle, so repeated clicks during the animation don't restart it.
    /// </summary>
    public void StartClickAnimation()
    {
        if (m_StateCurrent == ButtonState.NONE)
        {
            m_StateCurrent = ButtonState.RUN;
            m_Animator.SetBool("Click", true);
        }
    }

    #endregion update

    #region event

    /// <summary>
    /// Clearing the Click flag here stops the Animator from playing the click again.
    /// </summary>
    protected void OnClickAnimationFinished()
    {
        m_StateCurrent = ButtonState.FINISH;
        m_Animator.SetBool("Click", false);
    }

    #endregion event

    #region public

    public bool IsAnimated
    {
        get { return m_StateCurrent != ButtonState.NONE; }
    }

    /// <summary>
    /// Reading this has a side effect: a true result resets the button to idle, so only the first
    /// reader sees it.
    /// </summary>
    public bool IsAnimationFinished
    {
        get 
        {
            if (m_StateCurrent == ButtonState.FINISH)
            {
                m_StateCurrent = ButtonState.NONE;
                return true;
            }

            return false;
        }
    }

    #endregion public
}
