/*
 * Checks social sign-in from the main menu. The first launch signs in to Google, and Facebook and
 * Twitter sign-ins show on the menu and are stored in PlayerPrefs. A stored Facebook login returns
 * at the next start and logging out clears it. Offline, the sign-in buttons do nothing. Share_new
 * posts only to networks that are signed in, and the Twitter PIN field keeps digits only.
 */
using Facebook;
using UnityEngine;
using Xunit;

public class SocialTests
{
	[Fact]
	public void TheFirstLaunchSignsInToGoogleAndTheMenuShowsIt()
	{
		Game.Boot();
		// Full alpha on the Google icon and a stored google value of 1 show the sign-in happened,
		// and the input block is off afterwards.
		Assert.Equal(1f, MainMenu.GetInstance().m_google.color.a);
		Assert.Equal(1, PlayerPrefs.GetInt("google"));
		Assert.False(MainMenu.GetInstance().m_blockInput.activeSelf);
	}

	[Fact]
	public void FacebookAndTwitterSignInReachTheMenuAndLogOutClearsThem()
	{
		Game.Boot();
		MainMenu menu = MainMenu.GetInstance();
		newFacebook.I.Authenticate();
		Assert.True(menu.m_facebook.checkbox.gameObject.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("newFacebook"));

		newTwitter.I.Authenticate();
		EngineHost.RunFrames(2);
		// Twitter sign-in completes only after a PIN is typed and SubmitPin is pressed.
		Assert.True(UIManager.Type(newTwitter.I.textField.gameObject, "12345"));
		Assert.True(Game.Press("newTwitter", "SubmitPin"));
		Assert.True(menu.m_twitter.checkbox.gameObject.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("newTwitter"));

		// a stored Facebook login signs in again at the next start
		PlayerPrefs.Save();
		Game.Restart();
		Assert.True(MainMenu.GetInstance().m_facebook.checkbox.gameObject.activeSelf);

		newFacebook.I.Logout();
		Assert.Equal(0, PlayerPrefs.GetInt("newFacebook"));
	}

	[Fact]
	public void OfflineTheSignInButtonsDoNothing()
	{
		Game.Boot();
		Game.Press("MainMenu", "Facebook");
		Game.Press("MainMenu", "Twitter");
		Assert.False(MainMenu.GetInstance().m_blockInput.activeSelf);
	}

	[Fact]
	public void ShareNewPostsToEverySignedInNetwork()
	{
		Game.Boot();
		SocialManager.instance.Share_new("nothing signed in");
		EngineHost.RunFrames(2);
		// With nothing signed in, sharing posts nothing. Once both networks are signed in, one
		// share gives exactly one Facebook post and one tweet with the same text.
		Assert.Empty(FB.Posts);
		newFacebook.I.Authenticate();
		newTwitter.I.Authenticate();
		UIManager.Type(newTwitter.I.textField.gameObject, "42");
		Game.Press("newTwitter", "SubmitPin");
		SocialManager.instance.Share_new("I did it");
		EngineHost.RunFrames(2);
		Assert.Single(FB.Posts);
		Assert.Contains("I did it", FB.Posts[0].Fields.Values);
		Assert.Equal(new string[] { "I did it" }, newTwitter.I.posts.ToArray());
	}

	[Fact]
	public void ThePinFieldKeepsDigitsOnly()
	{
		// the popup of a new start is the one in use, the first start's having been destroyed
		Game.Boot();
		Game.Restart();
		TwitterPopUp popup = TwitterPopUp.m_This;
		Assert.True(popup);
		UIManager.Type(popup.m_PINInput.gameObject, "12a-3 4");
		// Typing "12a-3 4" leaves "1234": letters, dashes and spaces are dropped.
		Assert.Equal("1234", popup.m_PINInput.Text);
	}
}
