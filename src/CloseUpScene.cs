// The game's own close-up scene marker, written from its caller (VerbMenu). Present in close-up scenes only: while it
// exists the verb menu shows the exit button and icon in place of walk.
using UnityEngine;

public class CloseUpScene : MonoBehaviour
{
	private static CloseUpScene m_Instance;

	void Awake()
	{
		if( m_Instance == null )
		{
			m_Instance = this;
		}
		else
		{
			Destroy( gameObject );
			Debug.LogWarning( "Tried to create another CloseUpScene." );
		}
	}

	public static CloseUpScene GetInstance()
	{
		return m_Instance;
	}

	void OnDestroy()
	{
		if( m_Instance == this )
		{
			m_Instance = null;
		}
	}
}
