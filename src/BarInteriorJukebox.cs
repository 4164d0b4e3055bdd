// The game's own bar jukebox, written from its caller (JukeboxMenu). In the bar interior scene: it hands itself to the
// jukebox panel (m_JukeboxMenu) and plays song N (1..m_Songs.Length) through MusicManager.
using UnityEngine;

public class BarInteriorJukebox : MonoBehaviour
{
	public JukeboxMenu m_JukeboxMenu;
	public AudioClip[] m_Songs;

	void Start()
	{
		m_JukeboxMenu.SetJukeboxScript( this );
	}

	public void PlaySelection( int songNumber )
	{
		if( songNumber < 1 || songNumber > m_Songs.Length )
		{
			Debug.LogWarning( "No jukebox song " + songNumber );
			return;
		}

		MusicManager.GetInstance().PlayMusic( m_Songs[songNumber - 1], false, true );
	}
}
