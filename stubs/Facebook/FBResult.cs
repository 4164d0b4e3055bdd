// Stand-in for the Facebook SDK's FBResult: the answer a call gives its callback (text or error, or a texture).
using UnityEngine;

namespace Facebook
{
	public class FBResult
	{
		public FBResult(string text, string error, Texture2D texture)
		{
			Text = text;
			Error = error;
			Texture = texture;
		}

		public string Text { get; private set; }
		public string Error { get; private set; }
		public Texture2D Texture { get; private set; }
	}
}
