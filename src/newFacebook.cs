/*
 * Keeps a single persistent wrapper around the Facebook SDK. Init starts the SDK once; its
 * callback activates the app and logs in again when the saved "newFacebook" preference is 1. Both
 * a cached session and a fresh login report to MainMenu.m_Instance.onLogCallBack with id 0 and a
 * success flag. Logout clears that preference, and two methods post to the feed or upload a PNG
 * photo.
 */
using Facebook;
using UnityEngine;


public class newFacebook : MonoBehaviour {
	public static newFacebook I;
	
	public bool isAuthenticated;
	private bool isInited = false;
	
	
	void Start() {
		if (I != null) {
			Debug.LogError("Anther instance of newFacebook on scene");
			return;	
		} 
		
		I = this;
		DontDestroyOnLoad(this.gameObject);
		
	

	}
	
	public void Init() {
		if (isInited)
			return;
		
		
		// isInited is set right after this call, not in SetInit, so a repeat Init does nothing
		// even before the SDK finishes.
		FB.Init(SetInit, null,null);
		isInited = true;
	}
	
	void SetInit() {
		FB.ActivateApp();
        
        if(PlayerPrefs.GetInt("newFacebook") == 1)
			Authenticate();
	}
	
	public void Authenticate() {
		Debug.Log("authorize Facebook overrided");
		// An existing session skips the login dialog but reports success just as AuthCallback
		// would.
		if (FB.IsLoggedIn) {
			Debug.Log("logged true " + FB.UserId);
			
			Debug.Log("Jest juz zalogowany");
			isAuthenticated = true;
			MainMenu.m_Instance.onLogCallBack(0, true);
			return;
		}
		
		Debug.LogWarning("probuje zalogowac");
		FB.Login("public_profile,email",  AuthCallback);
	}
	
	
	private void AuthCallback(FBResult result)
    {
        if (FB.IsLoggedIn)
        {
            isAuthenticated = true;
			MainMenu.m_Instance.onLogCallBack(0, true);
        }
        else
        {
			isAuthenticated = false;
            MainMenu.m_Instance.onLogCallBack(0, false);;
        }
    }
	
	public void Logout() {
		Debug.Log("authorize Facebook overrided");
		
		// Storing 0 stops SetInit from logging in automatically on the next start.
		PlayerPrefs.SetInt("newFacebook", 0);
		isAuthenticated = false;
		FB.Logout();
	}
	
		public void shareWithImage( string message, string name, string linka, string caption, string description, string picture){
			var text = message;
			 
			FB.Feed(
					string.Empty,
		            linka,
		            name,
					    text,
					string.Empty,
						picture,
					string.Empty,
					string.Empty,
					string.Empty,
					
					string.Empty, null, null);
		}
	
		public void shareWithImage2(string text, Texture2D image){
			
			byte[] bytes = image.EncodeToPNG();
			WWWForm wwwForm = new WWWForm();
			wwwForm.AddBinaryData("image", bytes, "Larry Leisure Suit Reloaded.png");
			wwwForm.AddField("message", text);
			// Uploads the PNG and message as form fields to the me/photos endpoint; Callback only
			// logs the outcome.
			FB.API("me/photos", HttpMethod.POST, Callback, wwwForm);
		
		}
	
		protected void Callback(FBResult result)
	{
	string lastResponse = string.Empty;
	Texture2D tex = null;
	// Checks run error, then text, then texture, so an error is reported even if text is also
	// present.
	if (!string.IsNullOrEmpty(result.Error))
	{
		lastResponse = "Error Response:\n" + result.Error;
	}
	else if (!string.IsNullOrEmpty(result.Text))
	{
		lastResponse = "Success Response:\n" + result.Text;
	}
	else if (result.Texture != null)
	{
		tex = result.Texture;
		lastResponse = "Success Response: texture\n";
	}
	else
	{
		lastResponse = "Empty Response\n";
	}
	Debug.Log(lastResponse);
	}

}
