using UnityEngine;
using System;

/// <summary>
/// Arcade top five from the save: one child ScoreN per rank, each with Money and Time text.
/// </summary>
public class MenuHighscores : MonoBehaviour
{
    #region fields

    // Menu elements
    protected MenuMainButtonMode m_ButtonBack;

    protected TextMesh[] m_ScoreMoney;
    protected TextMesh[] m_ScoreTime;

    #endregion fields

    #region mono

    protected void Awake()
    {
        m_ButtonBack = transform.FindChild("Button_Back").GetComponent<MenuMainButtonMode>();

        // The save always holds five arcade scores.
        m_ScoreMoney = new TextMesh[5];
        m_ScoreTime = new TextMesh[5];
        for (int scoreIndex = 0; scoreIndex < 5; scoreIndex++)
        {
            Transform score = transform.FindChild("Score" + scoreIndex);
            m_ScoreMoney[scoreIndex] = score.FindChild("Money").GetComponent<TextMesh>();
            m_ScoreTime[scoreIndex] = score.FindChild("Time").GetComponent<TextMesh>();
        }
    }

    protected void Start()
    {
        // Filled at load, so the board is right while the screen slides in.
        ShowScores();
    }

    #endregion mono

    #region update

    public void ManageContact(Vector2 contact)
    {
        if (!m_ButtonBack.IsAnimated && m_ButtonBack.IsClicked(contact))
        {
            m_ButtonBack.StartClickAnimation();
        }
    }

    public void UpdateMenu()
    {
        ShowScores();
    }

    #endregion update

    #region private

    protected void ShowScores()
    {
        ArcadeLevelStats[] scores = Core.Instance.GetArcadeLevelStats();
        for (int scoreIndex = 0; scoreIndex < 5; scoreIndex++)
        {
            m_ScoreMoney[scoreIndex].text = scores[scoreIndex].Money + "$";

            // Formatted as minutes:seconds:milliseconds, as in the level description.
            TimeSpan timeSpan = TimeSpan.FromSeconds(scores[scoreIndex].Time);
            m_ScoreTime[scoreIndex].text = string.Format("{0:00}", timeSpan.Minutes) + ":" + string.Format("{0:00}", timeSpan.Seconds) + ":" + string.Format("{0:00}", timeSpan.Milliseconds);
        }
    }

    #endregion private

    #region public

    public bool IsBackButtonClicked
    {
        // Reading IsAnimationFinished resets the button, so this is true for one read per click.
        get { return m_ButtonBack.IsAnimated && m_ButtonBack.IsAnimationFinished; }
    }

    #endregion public
}
