// The game's own credits fireworks, written from its caller (LaunchCredits, which enables it). In the Credits scene:
// while enabled, every m_Interval seconds the next of m_Fireworks is shown and the previous one hidden, in turn (all
// start hidden).
using UnityEngine;

public class CreditsFireworksUpdate : MonoBehaviour
{
	public GameObject[] m_Fireworks;
	public float m_Interval = 1f;

	private float m_Timer = 0f;
	private int m_FiredCount = 0;

	void Awake()
	{
		// not fired yet
		foreach( GameObject firework in m_Fireworks )
		{
			firework.SetActive( false );
		}
	}

	void Update()
	{
		m_Timer += Time.deltaTime;

		if( m_Timer < m_Interval || m_Fireworks.Length == 0 )
		{
			return;
		}

		m_Timer -= m_Interval;

		if( m_FiredCount > 0 )
		{
			m_Fireworks[( m_FiredCount - 1 ) % m_Fireworks.Length].SetActive( false );
		}

		m_Fireworks[m_FiredCount % m_Fireworks.Length].SetActive( true );
		m_FiredCount++;
	}
}
