// Part of the stand-in for the UI kit: sprites and sprite text. They draw nothing; they hold their state.
using UnityEngine;

// Shared base of sprites and controls: Hide(true) disables the renderer and marks the sprite hidden.
public class SpriteRoot : MonoBehaviour
{
	private bool m_Hidden;

	// the text it shows; Text and text are one stored value
	protected string m_Text = string.Empty;

	public string Text
	{
		get { return m_Text; }
		set { m_Text = value ?? string.Empty; }
	}

	public string text
	{
		get { return Text; }
		set { Text = value; }
	}

	public virtual void Hide( bool tf )
	{
		m_Hidden = tf;
		renderer.enabled = !tf;
	}

	public bool IsHidden()
	{
		return m_Hidden;
	}
}

public class PackedSprite : SpriteRoot
{
}

public class SimpleSprite : SpriteRoot
{
}

public class SpriteText : SpriteRoot
{
	public TextAsset font;
	public float characterSize = 1.0f;
	// Line spacing as a multiple of the character size.
	public float lineSpacing = 1.1f;

	// Distance between two lines, in local units.
	public float LineSpan
	{
		get { return characterSize * lineSpacing; }
	}

	// Number of lines the text shows (no word wrap in this stand-in).
	public int GetDisplayLineCount()
	{
		if ( m_Text.Length == 0 )
		{
			return 0;
		}
		return m_Text.Split( '\n' ).Length;
	}
}
