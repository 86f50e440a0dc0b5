/*
 * Plays a reveal animation by setting the Animator's Show flag when Show is called.
 */
using UnityEngine;

public class ExclamationPoint : BaseClass
{
    protected Animator m_Animator;

    private void Awake()
    {
        m_Animator = GetComponent<Animator>();
    }

    public void Show() {
        m_Animator.SetBool("Show", true);
    }
}
