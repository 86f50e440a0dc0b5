/*
 * Intro cinematic that pairs an Animator with a child AudioSource. Play starts both, while
 * SkipIntro stops the audio, forces the Animator to its skip path and records the skip in
 * AnimationSkipped for other code to check.
 */
using UnityEngine;

public class MenuMainCinematic : BaseClass
{
    #region fields

    // Menu elements
    protected Animator m_Animator;

    protected AudioSource m_Audio;

    #endregion fields

    #region mono

    protected void Awake()
    {
        m_Animator = GetComponent<Animator>();
        m_Audio = GetComponentInChildren<AudioSource>();
        // Paused right after load so the soundtrack only starts when Play is called.
        m_Audio.Pause();
    }

    #endregion mono

    #region private

    public void Play()
    {
        m_Animator.SetBool("Play", true);

        m_Audio.Play();
    }

    public void SkipIntro()
    {
        Debug.Log("Skip");
        m_Audio.Stop();
        m_Animator.SetBool("ForceSkip", true);
        m_Animator.SetBool("Play", false);
        // Records the skip for other code to read; nothing in this class reads it.
        AnimationSkipped = true;
    }        

    #endregion private

    #region public

    public bool AnimationSkipped { get; set; }

    #endregion public
}
