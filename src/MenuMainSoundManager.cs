/*
 * Crossfades three chapter themes that play side by side, one faded in and the others faded out.
 * Awake keeps each source's editor volume as its ceiling and mutes all three, Update moves volumes
 * 3 units per second toward the chosen theme, and the Play...Theme methods only change which index
 * is chosen. IsSoundPaused pauses or plays all three sources together.
 */
using UnityEngine;

public class MenuMainSoundManager : Singleton<MenuMainSoundManager>
{
	#region fields

    // Main objects
	protected Animator m_Animator;

	/// <summary>
	/// Indexes are fixed: 0 Miami, 1 Berlin, 2 Tokyo, matching the Play...Theme methods.
	/// </summary>
	protected AudioSource[] m_Themes;
	protected float[] m_ThemesVolumeBackUp;
	protected int m_PlayedThemeIndex;
	protected bool m_IsSoundPaused;

	#endregion fields

	#region mono

	protected void Awake()
	{
		// Initialize components
		m_Themes = new AudioSource[3];
		m_Themes[0] = transform.FindChild("ThemeMiami").audio;
		m_Themes[1] = transform.FindChild("ThemeBerlin").audio;
		m_Themes[2] = transform.FindChild("ThemeTokyo").audio;

		// Back up of themes volume
		m_ThemesVolumeBackUp = new float[m_Themes.Length];
		for(int themeIndex = 0 ; themeIndex < m_Themes.Length ; themeIndex++)
		{
			// Volumes must be saved before the zeroing below, or the ceilings used by Update would
			// all be zero.
			m_ThemesVolumeBackUp[themeIndex] = m_Themes[themeIndex].volume;
		}

		// Initialize parameters
		IsSoundPaused = !SoundManager.IsMusicOn;
		m_PlayedThemeIndex = 0;

		m_Themes[0].volume = 0F;
		m_Themes[1].volume = 0F;
		m_Themes[2].volume = 0F;
	}

	protected void Update()
	{
		float deltaVolume = 3F * Time.deltaTime;
		// The chosen theme rises to its saved volume. For example at 50 fps the step is 0.06, so a
		// theme saved at 0.5 reaches it on the ninth frame.
		m_Themes[m_PlayedThemeIndex].volume = Mathf.Min(m_ThemesVolumeBackUp[m_PlayedThemeIndex], m_Themes[m_PlayedThemeIndex].volume + deltaVolume);
		// Adding 1 and 2 modulo 3 picks out the other two themes whatever index is chosen, and
		// both fade toward silence.
		int nextThemeIndex = (m_PlayedThemeIndex + 1) % m_Themes.Length;
		m_Themes[nextThemeIndex].volume = Mathf.Max(0F, m_Themes[nextThemeIndex].volume - deltaVolume);
		nextThemeIndex = (m_PlayedThemeIndex + 2) % m_Themes.Length;
		m_Themes[nextThemeIndex].volume = Mathf.Max(0F, m_Themes[nextThemeIndex].volume - deltaVolume);
	}

	#endregion mono

	#region public

	/// <summary>
	/// Only switches the index; Update performs the actual fade.
	/// </summary>
	public void PlayMiamiTheme()
	{
		m_PlayedThemeIndex = 0;
	}

	public void PlayBerlinTheme()
	{
		m_PlayedThemeIndex = 1;
	}

	public void PlayTokyoTheme()
	{
		m_PlayedThemeIndex = 2;
	}

	#endregion public

	#region properties

	/// <summary>
	/// Sources keep playing at low volume while muted by the crossfade, so pausing must reach all
	/// three, not just the chosen one.
	/// </summary>
	public bool IsSoundPaused
	{
		get { return m_IsSoundPaused; }
		set
		{
			m_IsSoundPaused = value;
			if (m_IsSoundPaused)
			{
				for(int themeIndex = 0 ; themeIndex < m_Themes.Length ; themeIndex++)
				{
					m_Themes[themeIndex].Pause();
				}
			}
			else
			{
				for(int themeIndex = 0 ; themeIndex < m_Themes.Length ; themeIndex++)
				{
					m_Themes[themeIndex].Play();
				}
			}
		}
	}

	#endregion properties        
}
