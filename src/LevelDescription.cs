/*
 * Shows the saved results for one level. Setting Level writes the name, then looks up the config
 * and stats in Core by the level's scene name. It fills in the money spent, the bonus flag and the
 * recorded time, and highlights up to three dollar icons by comparing the stored money against the
 * config's two thresholds.
 */
using UnityEngine;
using System;

public class LevelDescription : BaseClass
{
	protected TextMesh m_LevelName;
	protected TextMesh m_LevelTime;
	protected TextMesh m_LevelExpenses;
	protected Animator m_LevelBonus;
	protected Renderer m_LevelChallenge;
	protected Animator m_Dollars;
	protected LevelConfig m_Level;
	
	void Awake ()
	{
		m_LevelName = transform.FindChild( "Level_Name" ).GetComponent<TextMesh>();
		m_LevelTime = transform.FindChild( "Level_Time_Content" ).GetComponent<TextMesh>();
		m_LevelExpenses = transform.FindChild( "Level_Money_Content" ).GetComponent<TextMesh>();
		m_LevelBonus = transform.FindChild( "Bonus" ).GetComponent<Animator>();
		m_Dollars = transform.FindChild( "Dollars" ).GetComponent<Animator>();
	}
	
	public LevelConfig Level
	{
		set
		{
			m_Level = value;
			
			m_LevelName.text = m_Level.m_Name;

			Core core = Core.Instance;

			// The thresholds come from this fresh lookup by scene name, not from the LevelConfig
			// passed in.
			LevelConfig levelConfig = core.GetLevelConfig( m_Level.m_Scene );
			StoryLevelStats stats = core.GetStoryLevelStats( m_Level.m_Scene );

			m_LevelExpenses.text = stats.Money + "$";

			Debug.Log( stats.Bonus );

			m_LevelBonus.SetBool( "Show", stats.Bonus );

			TimeSpan timeSpan = TimeSpan.FromSeconds( stats.Time );
			// The format is minutes:seconds:milliseconds. For example, 75.25 seconds gives
			// "01:15:250", because {0:00} pads to at least two digits; any whole hours are
			// dropped.
			m_LevelTime.text = string.Format( "{0:00}", timeSpan.Minutes ) + ":" + string.Format( "{0:00}", timeSpan.Seconds ) + ":" + string.Format( "{0:00}", timeSpan.Milliseconds );

			// All three highlights are cleared first so nothing carries over from the level that
			// was shown before.
			m_Dollars.SetBool( "Highlight_Dollar2", false );
			m_Dollars.SetBool( "Highlight_Dollar1", false );
			m_Dollars.SetBool( "Highlight_Dollar0", false );

			// A time of 0 is treated as not yet played, so no dollar is lit.
			if( stats.Time > 0.0f )
			{
				m_Dollars.SetBool( "Highlight_Dollar0", true );

				// If we won the first thresold, highlight dollar1 icon
				if( levelConfig.m_ThresholdFirst <= stats.Money )
				{
					// The second threshold is only checked once the first is met. For example,
					// with thresholds 100 and 200 and money 150, Dollar0 and Dollar1 light up.
					m_Dollars.SetBool( "Highlight_Dollar1", true );
					
					// If we won the second thresold, highlight dollar2 icon
					if( levelConfig.m_ThresholdSecond <= stats.Money )
					{
						m_Dollars.SetBool( "Highlight_Dollar2", true );
					}
				}
			}
		}

		get { return m_Level; }
	}
}
