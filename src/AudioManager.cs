/*
 * Plays background music and sound effects through three AudioSources that Awake adds to the
 * singleton's GameObject: a looping one for music, a one-shot one for effects and a looping one
 * for effect loops. Awake must run before any play or volume call. Names are turned into clips by
 * loading from Resources under AUDIO_PATH on every call. The current music and loop names are
 * remembered so that asking for the same one again does not restart it, and the stop methods clear
 * them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : SCSingleton<AudioManager> 
{
	public const float kBgmBaseVolume = 1.0f;
	public const float kSfxBaseVolume = 1.0f;
	
	private AudioSource m_bgmSource;
	private AudioSource m_sfxSource;
	private AudioSource m_sfxLoopSource;

	// [0] sfxName, [1] audioClip
	private SortedList<string, AudioClip> m_slistAudio = new SortedList<string, AudioClip>();

    private string m_strBGMID = string.Empty;
	private string m_strLoopSfx = string.Empty;
	
	private float m_fGlobalBgmVolume = kBgmBaseVolume;
	private float m_fGlobalSfxVolume = kSfxBaseVolume;

	public void AddAudio(string strKey, AudioClip xAudio)
	{
		// A duplicate key is logged and ignored, so the first clip registered under a key stays.
		if (m_slistAudio.ContainsKey(strKey))
		{
			Debug.Log("이미등록된 키가 또 ~" + strKey);
		}
		else
		{
			m_slistAudio.Add(strKey, xAudio);
		}
	}
	
	private AudioClip GetAudio(string strKey)
	{
		return m_slistAudio[strKey];
	}

	public string bgmId
	{
		get { return m_strBGMID; }
	}

	void Awake () 
	{
		m_fGlobalBgmVolume = kBgmBaseVolume;
		m_fGlobalSfxVolume = kSfxBaseVolume; 
		
		m_bgmSource = gameObject.AddComponent<AudioSource>();
		m_bgmSource.loop = true;
		m_bgmSource.playOnAwake = false;
		
		m_sfxSource = gameObject.AddComponent<AudioSource>();
		m_sfxLoopSource = gameObject.AddComponent<AudioSource>();
		m_sfxLoopSource.loop = true;
		m_sfxLoopSource.playOnAwake = false;
		m_sfxSource.loop = false;
		m_sfxSource.playOnAwake = false;
	}

	public void SetBGMVolume(float fVolume)
	{
		// Touches only the music source; SetSoundVolume sets both effect sources to one value.
		m_bgmSource.volume = fVolume;
    }

	public void SetSoundVolume(float fVolume)
	{
		m_sfxLoopSource.volume = fVolume;
		m_sfxSource.volume = fVolume;
	}
	
	public void PlayBgm(string strBGMID)
	{
		// The same ID as the playing track returns without restarting it; m_strBGMID starts empty,
		// so PlayBgm with an empty string also returns at once.
		if (m_strBGMID == strBGMID)
			return;

		StopBgm();
		
		AudioClip clip = GetClip(strBGMID);
		// If the clip is missing, music stays stopped and m_strBGMID stays empty, so the next call
		// with the same ID tries again.
		if (null == clip)
			return;

		m_bgmSource.clip = clip;
		m_bgmSource.Play();

		m_strBGMID = strBGMID;
	}
	
	public void PlaySfxLoop(string sName)
	{
		if (m_strLoopSfx == sName)
			return;

        StopLoopSfx();
		PlaySfxLoop(GetClip(sName));

        // The name is recorded even when the clip failed to load, so later calls with it return
        // early until StopLoopSfx clears it.
        m_strLoopSfx = sName;
	}
	
	public void PlaySfxLoop(AudioClip clip)
	{
		if (null == clip)
			return;
		
		m_sfxLoopSource.clip = clip;
		m_sfxLoopSource.Play();
	}

	public void PlaySfx(string sName)
	{
		PlaySfx(GetClip(sName));
	}
	
	public void PlaySfx(AudioClip clip)
	{
		if (null == clip)
			return;
		
		// PlayOneShot lets effects overlap on the single source instead of cutting each other off.
		m_sfxSource.PlayOneShot(clip);
	}
	
	public void StopLoopSfx()
	{
		m_sfxLoopSource.Stop();

        m_strLoopSfx = string.Empty;
	}
	
	public void StopBgm()
	{
		m_bgmSource.Stop();

        m_strBGMID = string.Empty;
	}
	
	public AudioClip GetClip(string sName)
	{
		// Resources.Load gives null for a missing asset and the as cast gives null for a non-clip,
		// so callers skip playback; GetClip("ui_click_button") loads Sounds/ui_click_button.
		return Resources.Load(SCDEFINE.AUDIO_PATH + sName) as AudioClip;
	}
}
