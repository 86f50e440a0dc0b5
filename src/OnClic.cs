/*
 * Advances a two-step Animator sequence when clicks land on this object's collider. The first hit
 * sets Anim1, and the second sets Anim2 and clears Anim1; clicks after that are ignored.
 */
using UnityEngine;

public class OnClic : BaseClass
{
    protected Animator m_Animator;
    protected bool m_AnimationOnePlayed;
    protected bool m_AnimationTwoPlayed;

    private void Awake()
    {
        m_Animator =  GetComponent<Animator>();
        m_AnimationOnePlayed = false;
        m_AnimationTwoPlayed = false;
    }

    private void Update()
    {
        // Once Anim2 has played, Update stops polling input entirely.
        if (!m_AnimationTwoPlayed)
        {
            //Il est possible que le OverLapPoint soit l'ennemi derriere le TS
            if (InputManager.Instance.IsClicking())
            {
                Vector2 contact = InputManager.Instance.GetWorldSpaceInteractionPosition();
                // The contact is in world space, so it can be tested directly against the 2D
                // collider.
                if (collider2D.OverlapPoint(contact))
                {
                    if (m_AnimationOnePlayed)
                    {
                        m_Animator.SetBool("Anim2", true);
                        m_Animator.SetBool("Anim1", false);
                        m_AnimationTwoPlayed = true;
                    }
                    else
                    {
                        Debug.Log("La");
                        m_Animator.SetBool("Anim1", true);
                        m_AnimationOnePlayed = true;
                    }
                }
            }
        }
    }
}
