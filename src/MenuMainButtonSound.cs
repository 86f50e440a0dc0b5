/*
 * Sound toggle button that mirrors a music on/off flag into its Animator's "On" parameter. Awake
 * starts it from SoundManager.IsMusicOn, and MenuMain sets it after each toggle.
 */
using UnityEngine;

public class MenuMainButtonSound : MonoBehaviour
{
    #region fields

    // Main objects
    protected bool m_IsSoundOn;

    // Components

    protected Animator m_Animator;

    #endregion fields

    #region mono

    protected void Awake()
    {
        m_Animator = GetComponent<Animator>();
        IsSoundOn = SoundManager.IsMusicOn;
    }

    #endregion mono

    #region update

    public bool IsClicked(Vector2 contact)
    {
        return collider2D.OverlapPoint(contact);
    }

    #endregion update

    #region public

    public bool IsSoundOn
    {
        get { return m_IsSoundOn; }
        // Setting the property keeps the stored flag and the Animator in step; MenuMain and Awake
        // both go through it.
        set 
        { 
            m_IsSoundOn = value;
            m_Animator.SetBool("On", m_IsSoundOn);
        }
    }

    #endregion public
}
