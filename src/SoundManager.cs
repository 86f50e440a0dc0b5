using UnityEngine;
using System.Collections;

/// <summary>
/// SoundManager gère les bruitages du jeu
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	private AudioSource[] m_Sources;
	private ArrayList m_PausedSources;
	
	/// <summary>
	/// The music.
	/// </summary>
	public AudioSource m_Music;
	public float m_MusicVolume;
	public static bool IsMusicOn = true;
	
	/// <summary>
	/// The music source must be assigned in the inspector; m_Music is read without a null check.
	/// </summary>
	void Awake()
	{
		//on cherche tout les sons fils de l'objet SoundManager
		m_Sources = FindObjectsOfType<AudioSource>();
		m_PausedSources = new ArrayList();
		// Resets a raised alarm pitch left over from a previous scene.
		Instance.AlarmPitchOff();

		// The inspector volume is stored so TurnOnMusic can restore it after a mute.
		m_MusicVolume = m_Music.volume;
		// Music always plays; muting only sets volume to 0, so isPlaying stays true.
		m_Music.Play();

		if (IsMusicOn)
		{
			TurnOnMusic();
		}
		else
		{
			TurnOffMusic();
		}
	}
	
	void Update()
	{	
	}


	public void ChangeAllPitches(float pitch)
	{
		foreach(AudioSource source in m_Sources)
		{
			source.pitch = pitch;
		}
	}

	/// <summary>
	/// Démarre le bruitage de la référence indiquée.
	/// </summary>
	/// <param name="sound">la référence du bruitage à démarrer</param>
	public void Play(string sound)
	{
		Transform child = transform.FindChild(sound);
		AudioSource source = child ? child.GetComponent<AudioSource>() : null;
		if(source)
		{
			source.Play();
		}
		else
		{
			Debug.LogError("[SoundManager] Can't find this sound : " + sound);
		}
	}

	/// <summary>
	/// Stoppe le bruitage de la référence indiquée.
	/// </summary>
	/// <param name="sound">la référence du bruitage à stopper</param>
	public void Stop(string sound)
	{
		Transform child = transform.FindChild(sound);
		AudioSource source = child ? child.GetComponent<AudioSource>() : null;
		if (source)
		{
			source.Stop();
		}
		else
		{
			Debug.LogError("[SoundManager] Can't find this sound : " + sound);
		}
	}
	
	public bool IsPlaying(string sound)
	{
		Transform child = transform.FindChild(sound);
		AudioSource source = child ? child.GetComponent<AudioSource>() : null;
		
		if(source)
		{
			return source.isPlaying;
		}
		else
		{
			Debug.LogError("[SoundManager] Can't find this sound : " + sound);
			return false;
		}
	}

	public bool IsCloseToFinish(string sound)
	{
		Transform child = transform.FindChild(sound);
		AudioSource source = child ? child.GetComponent<AudioSource>() : null;

		if(source)
		{
			// True in the last 2.5 % of the clip: for a 40 s clip, after 39 s.
			return source.time > source.clip.length * 0.975f; // 97.5 %
		}
		else
		{
			Debug.LogError("[SoundManager] Can't find this sound : " + sound);
			return false;
		}
	}
	
	public void PauseAllSounds()
	{
		foreach(AudioSource source in m_Sources)
		{
			if(source.isPlaying)
			{
				// Only sources playing now are recorded, so Resume does not start sounds that were
				// stopped.
				m_PausedSources.Add(source);
				source.Pause();
			}
		}
	}

	public void ResumeAllSounds()
	{
		foreach(AudioSource source in m_PausedSources)
		{
			// Play restarts a paused source from where it stopped.
			source.Play();
		}
		m_PausedSources.Clear();
	}

	public void AlarmPitchOn() //NOTE ne pas confondre Sound et music
	{
		if(m_Music)
		{
			m_Music.pitch = 1.2f;
		}
	}

	public void AlarmPitchOff()
	{
		if(m_Music)
		{
			m_Music.pitch = 1;
		}
	}

	public void TurnOffMusic()
	{
		if(m_Music)
		{
			m_Music.volume = 0;
		}
	}

	public void TurnOnMusic()
	{
		if(m_Music)
		{
			m_Music.volume = m_MusicVolume;
		}
	}

	public void SwitchMusic()
	{
		// Muting leaves the music playing at volume 0, so the volume tells whether it is on.
		if(m_Music.volume > 0)
		{
			TurnOffMusic();
		}
		else
		{
			TurnOnMusic();
		}
	}

	public void ChangeVolumeOfAllSounds(float volume)
	{
	}
}
