using UnityEngine;

/// <summary>
/// Music manager.
/// </summary>
public class MusicManager : MonoBehaviour 
{
	//Static instance of MusicManager so this class can be accessed from any other scripts
	private static MusicManager m_Instance;

	//References to the AudioSource components used for crossfading
	private AudioSource m_AudioSource1;
	private AudioSource m_AudioSource2;
	private float m_Volume1;
	private float m_Volume2;

	/// <summary>
	/// In FadeOut1, Update raises source 1 and lowers source 2. FadeOut2 does the reverse, so the
	/// state marks which source holds the current track.
	/// </summary>
	private enum eFadeState
	{
		FadeOut1,
		FadeOut2,
	};
	private eFadeState m_FadeState = eFadeState.FadeOut2;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		//Check if the MusicManager hasn't been set
		if(m_Instance == null)
		{
			//Set the instance
			m_Instance = this;

			//Add the AudioSource components
			m_AudioSource1 = gameObject.AddComponent<AudioSource>();
			// Only the first instance adds the two crossfade sources. A later copy destroys its
			// whole GameObject instead.
			m_AudioSource2 = gameObject.AddComponent<AudioSource>();
		}
		else
		{
			//Delete the gameobject this is attached to
			Destroy(gameObject);
			
			Debug.LogWarning("Tried to create another MusicManager");
		}
	}

	/// <summary>
	/// Null until the first MusicManager has run Awake.
	/// </summary>
	public static MusicManager GetInstance()
	{
		return m_Instance;
	}

	/// <summary>
	/// Plays the music.
	/// </summary>
	public void PlayMusic(AudioClip clip, bool loop, bool fadeIn)
	{
		// The new clip always goes into the idle source and the state flips, so the current track
		// fades out in Update. Requesting the clip that is already active does nothing.
		if(m_FadeState == eFadeState.FadeOut2)
		{
			//If requesting the same file, exit
			if(m_AudioSource2.clip == clip)
				return;

			//Set the volume
			m_Volume1 = (fadeIn) ? 0.0f : 0.5f;

			//Set the parameters of the AudioSource, then play
			m_AudioSource1.clip = clip;
			m_AudioSource1.loop = loop;
			m_AudioSource1.volume = m_Volume1;

			// With music off, the clip is still loaded and the state flipped, so SetMusicOn(true)
			// can start it later.
			if(GameManager.GetInstance().IsMusicOn())
			{
				m_AudioSource1.Play();
			}

			m_FadeState = eFadeState.FadeOut1;
		}
		else
		{
			//If requesting the same file, exit
			if(m_AudioSource1.clip == clip)
				return;

			//Set the volume
			m_Volume2 = (fadeIn) ? 0.0f : 0.5f;
			
			//Set the parameters of the AudioSource, then play
			m_AudioSource2.clip = clip;
			m_AudioSource2.loop = loop;
			m_AudioSource2.volume = m_Volume2;
			
			if(GameManager.GetInstance().IsMusicOn())
			{
				m_AudioSource2.Play();
			}

			m_FadeState = eFadeState.FadeOut2;
		}
	}

	/// <summary>
	/// Sets the music on/off state.
	/// </summary>
	public void SetMusicOn(bool musicOn)
	{
		// Turning music on restarts only the active source from its beginning. The other source
		// stays stopped.
		if(musicOn)
		{
			if(m_FadeState == eFadeState.FadeOut1)
			{
				m_AudioSource1.Play();
			}
			else
			{
				m_AudioSource2.Play();
			}
		}
		else
		{
			m_AudioSource1.Stop();
			m_AudioSource2.Stop();
		}
	}

	public void StopMusic()
	{
		m_AudioSource1.Stop();
		m_AudioSource2.Stop();
		m_AudioSource1.clip = null;
		m_AudioSource2.clip = null;
		
		m_Volume1 = 0.0f;
		m_Volume2 = 0.0f;
	}

	/// <summary>
	/// Volumes move by 1.0 per second between 0 and 0.5, so a crossfade takes half a second, about
	/// 30 frames at 60 fps.
	/// </summary>
	private void Update()
	{
		if(m_FadeState == eFadeState.FadeOut1)
		{
			m_Volume1 = Mathf.Clamp(m_Volume1 + 1.0f * Time.deltaTime, 0.0f, 0.5f);
			m_Volume2 = Mathf.Clamp(m_Volume2 - 1.0f * Time.deltaTime, 0.0f, 0.5f);

			m_AudioSource1.volume = m_Volume1;
			m_AudioSource2.volume = m_Volume2;

			// The faded-out source is stopped once silent rather than left playing at zero volume.
			if(m_Volume2 <= 0.0f)
			{
				m_AudioSource2.Stop();
			}
		}
		else
		{
			m_Volume2 = Mathf.Clamp(m_Volume2 + 1.0f * Time.deltaTime, 0.0f, 0.5f);
			m_Volume1 = Mathf.Clamp(m_Volume1 - 1.0f * Time.deltaTime, 0.0f, 0.5f);
			
			m_AudioSource1.volume = m_Volume1;
			m_AudioSource2.volume = m_Volume2;
			
			if(m_Volume1 <= 0.0f)
			{
				m_AudioSource1.Stop();
			}
		}
	}
}
