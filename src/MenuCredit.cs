/*
 * Drives the credits screen's back button: ManageContact starts its click animation on a tap, and
 * IsBackButtonClicked turns true once that animation has finished.
 */
using UnityEngine;

public class MenuCredit : MonoBehaviour
{
    #region fields

    // Menu elements
    protected MenuMainButtonMode m_ButtonBack;

    #endregion fields

    #region mono

    protected void Awake()
    {
        m_ButtonBack = transform.FindChild("Button_Back").GetComponent<MenuMainButtonMode>();
    }

    #endregion mono

    #region update

    public void ManageContact(Vector2 contact)
    {
        // A tap while the button is still animating is ignored, so the animation is never
        // restarted midway.
        if (!m_ButtonBack.IsAnimated && m_ButtonBack.IsClicked(contact))
        {
            m_ButtonBack.StartClickAnimation();
        }
    }

    public void UpdateMenu()
    {

    }

    #endregion update

    #region public

    public bool IsBackButtonClicked
    {
        // Reading IsAnimationFinished resets the button, so this is true for one read per click.
        get { return m_ButtonBack.IsAnimated && m_ButtonBack.IsAnimationFinished; }
    }

    #endregion public
}
