// The game's own sound-source manager, written from its callers (GameManager, GameMenu). One AudioSource per
// eAudioType; scene changes fade the sources out over GameManager.m_TransitionTime and then stop them; music on/off
// mutes the music sources and is passed on to MusicManager. Belongs on a startup object that survives scene loads
// (the GameManager object), because GameManager.Start may call SetMusicOn before any game data exists.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	private static AudioManager m_Instance;

	// one source per eAudioType, indexed by (int)eAudioType; filled in the inspector (empty slots are allowed)
	public AudioSource[] m_AudioSources = new AudioSource[Enum.GetValues(typeof(eAudioType)).Length];

	private List<AudioSource> m_FadingSources = new List<AudioSource>();
	private List<float> m_FadingStartVolumes = new List<float>();
	private float m_FadeCountdown = 0f;

	private void Awake()
	{
		// the newest instance wins
		m_Instance = this;
	}

	public static AudioManager GetInstance()
	{
		return m_Instance;
	}

	public void SetMusicOn(bool musicOn)
	{
		SetMuted(eAudioType.BackgroundMusic, !musicOn);
		SetMuted(eAudioType.Music, !musicOn);

		if (MusicManager.GetInstance() != null)
		{
			MusicManager.GetInstance().SetMusicOn(musicOn);
		}
	}

	// Leaving for sceneName: the scene's own sounds fade out; the music fades too unless the next scene is a game room.
	public void FadeOut(string sceneName)
	{
		bool keepMusic = sceneName != null && sceneName.StartsWith("Room");

		StartFade(eAudioType.Default);
		StartFade(eAudioType.Ambiance);
		if (!keepMusic)
		{
			StartFade(eAudioType.BackgroundMusic);
			StartFade(eAudioType.Music);
		}
	}

	public void FadeOutAll()
	{
		foreach (eAudioType audioType in Enum.GetValues(typeof(eAudioType)))
		{
			StartFade(audioType);
		}
	}

	private void Update()
	{
		if (m_FadingSources.Count == 0)
		{
			return;
		}

		m_FadeCountdown -= Time.deltaTime;
		float scale = Mathf.Clamp(m_FadeCountdown / GameManager.m_TransitionTime, 0f, 1f);

		for (int i = 0; i < m_FadingSources.Count; i++)
		{
			AudioSource source = m_FadingSources[i];
			if (source == null)
			{
				continue;
			}

			if (m_FadeCountdown <= 0f)
			{
				// stopped, and back at its own volume for the next time it plays
				source.Stop();
				source.volume = m_FadingStartVolumes[i];
			}
			else
			{
				source.volume = m_FadingStartVolumes[i] * scale;
			}
		}

		if (m_FadeCountdown <= 0f)
		{
			m_FadingSources.Clear();
			m_FadingStartVolumes.Clear();
		}
	}

	private AudioSource GetSource(eAudioType audioType)
	{
		int index = (int)audioType;
		if (m_AudioSources == null || index >= m_AudioSources.Length)
		{
			return null;
		}
		return m_AudioSources[index];
	}

	private void SetMuted(eAudioType audioType, bool muted)
	{
		AudioSource source = GetSource(audioType);
		if (source != null)
		{
			source.mute = muted;
		}
	}

	private void StartFade(eAudioType audioType)
	{
		AudioSource source = GetSource(audioType);
		if (source == null || !source.isPlaying)
		{
			return;
		}

		if (!m_FadingSources.Contains(source))
		{
			m_FadingSources.Add(source);
			m_FadingStartVolumes.Add(source.volume);
		}
		m_FadeCountdown = GameManager.m_TransitionTime;
	}
}
