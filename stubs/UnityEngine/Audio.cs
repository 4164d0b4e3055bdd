// Part of the stand-in for the game engine: plain audio. A source "plays" its clip for clip.length seconds
// (advanced by the unscaled frame step, as audio ignores timeScale); nothing is heard.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		private AudioClip m_Clip;
		private bool m_Playing;
		private bool m_Paused;
		private float m_Delay;

		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float time { get; private set; }

		// Changing the clip stops the source.
		public AudioClip clip
		{
			get { return m_Clip; }
			set
			{
				if (!ReferenceEquals(value, m_Clip))
				{
					Stop();
				}
				m_Clip = value;
			}
		}

		public bool isPlaying => m_Playing || m_Delay > 0f;

		// Resumes after Pause; otherwise starts the clip from the beginning.
		public void Play()
		{
			m_Delay = 0f;
			if (m_Clip is null)
			{
				return;
			}
			if (!m_Paused)
			{
				time = 0f;
			}
			m_Paused = false;
			m_Playing = true;
		}

		public void PlayDelayed(float delay)
		{
			if (delay <= 0f)
			{
				m_Paused = false;
				Play();
				return;
			}
			Stop();
			m_Delay = delay;
		}

		public void Pause()
		{
			if (m_Playing)
			{
				m_Playing = false;
				m_Paused = true;
			}
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			m_Delay = 0f;
			time = 0f;
		}

		internal void Advance(float step)
		{
			if (!enabled || !gameObject.activeInHierarchy)
			{
				return;
			}
			if (m_Delay > 0f)
			{
				m_Delay -= step;
				if (m_Delay <= 0f)
				{
					Play();
				}
				return;
			}
			if (!m_Playing)
			{
				return;
			}
			float length = m_Clip is null ? 0f : m_Clip.length;
			time += step;
			if (time >= length)
			{
				if (loop && length > 0f)
				{
					time %= length;
				}
				else if (!loop)
				{
					m_Playing = false;
					time = 0f;
				}
				else
				{
					time = 0f;
				}
			}
		}

		internal override void EngineAwake()
		{
			if (playOnAwake && m_Clip is not null)
			{
				Play();
			}
		}

		internal override void OnCloned()
		{
			base.OnCloned();
			Stop();
		}
	}
}
