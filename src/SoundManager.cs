using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Music and sound effects. Sound is a device here: nothing is heard and every play is logged.
/// Volumes come from PlayerPrefs "BGMVolume"/"SFXVolume" (0 or 1).
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	private string m_currentBGM;
	/// <summary>Names of the looping effects playing.</summary>
	private HashSet<string> m_loopingSFX = new HashSet<string>();
	private float m_bgmVolume = 1.0f;
	private float m_sfxVolume = 1.0f;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);

		m_bgmVolume = PlayerPrefs.GetFloat("BGMVolume", 1.0f);
		m_sfxVolume = PlayerPrefs.GetFloat("SFXVolume", 1.0f);
	}

	/// <summary>
	/// Switches the music; the same track again keeps playing.
	/// </summary>
	public void PlayBGM(string name)
	{
		if (m_currentBGM == name)
			return;

		m_currentBGM = name;
		Debug.Log(string.Format("Sound: BGM {0} (volume {1})", name, m_bgmVolume));
	}

	public void StopBGM()
	{
		if (m_currentBGM == null)
			return;

		Debug.Log(string.Format("Sound: BGM {0} stopped", m_currentBGM));
		m_currentBGM = null;
	}

	public void PlaySFX(string name)
	{
		Debug.Log(string.Format("Sound: SFX {0} (volume {1})", name, m_sfxVolume));
	}

	/// <summary>
	/// Starts a looping effect (the monster alert) until StopLoopSFX or AllStopLoopSFX.
	/// </summary>
	public void PlayLoopSFX(string name)
	{
		if (m_loopingSFX.Add(name))
			Debug.Log(string.Format("Sound: loop SFX {0} (volume {1})", name, m_sfxVolume));
	}

	public void StopLoopSFX(string name)
	{
		if (m_loopingSFX.Remove(name))
			Debug.Log(string.Format("Sound: loop SFX {0} stopped", name));
	}

	public void AllStopLoopSFX()
	{
		foreach (string name in m_loopingSFX)
			Debug.Log(string.Format("Sound: loop SFX {0} stopped", name));

		m_loopingSFX.Clear();
	}

	public void SetBGMVolume(float volume)
	{
		m_bgmVolume = volume;
		Debug.Log(string.Format("Sound: BGM volume {0}", volume));
	}

	public void SetSFXVolume(float volume)
	{
		m_sfxVolume = volume;
		Debug.Log(string.Format("Sound: SFX volume {0}", volume));
	}

	public static void PlayButtonClickSound()
	{
		Singleton<SoundManager>.instance.PlaySFX("BUTTON_CLICK");
	}
}
