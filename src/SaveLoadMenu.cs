/*
 * Runs the save/load panel. It builds one list of saved games from local .xml files in
 * Application.persistentDataPath and, when a cloud load arrives, from a cloud string made of
 * "/IsI/"-separated records. It sorts the list newest first and shows it in a scroll list. Four
 * parallel lists (name, date, xml, thumbnail) share their indices with the scroll list items, so
 * every insert or removal has to touch all of them together. Saving renders a thumbnail through a
 * dedicated camera before calling GameManager.SaveGame. Load and delete wait for a confirmation
 * box that Update polls, and a requested load only runs once the dismiss transition has ended.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System;

public class SaveLoadMenu : MonoBehaviour
{
	
	/// <summary>
	/// Records which question the shared confirmation box is asking, so Update knows whether a
	/// "yes" means Load or Delete.
	/// </summary>
	private enum eConfirmationState
	{
		None,
		ConfirmLoad,
		ConfirmDelete
	}
	
	// singleton
	private static SaveLoadMenu m_Instance;
	
	/// <summary>
	/// Assigned from this GameObject in Start, so it is null until Start has run; AndroidBackable
	/// and AndroidBack check for that.
	/// </summary>
	[HideInInspector] public UIBistateInteractivePanel m_Panel;
	
	// UI items
	public UITextField m_SaveNameInput;
	/// <summary>
	/// Item i in this list corresponds to index i of ImageList, NameList, DateList and XmlList.
	/// </summary>
	public UIScrollList m_SavedGameList;
	public GameObject m_SavedGameItemPrefab;
	public GameObject m_TitleSave;
	public GameObject m_TitleLoad;
	public GameObject m_SaveButton;
	public GameObject m_LoadButton;
	
	// save-related
	public GameObject m_SaveCameraPrefab;
	/// <summary>
	/// Rendered only during SaveWithImage and left disabled the rest of the time.
	/// </summary>
	private Camera m_SaveCamera;
	
	// confirmation
	private ConfirmationBox m_ConfirmationBox;
	/// <summary>
	/// Stays None unless a question is pending; AndroidBack ignores the back key while it is not
	/// None.
	/// </summary>
	private eConfirmationState m_ConfirmationState;
	
	// additional UI items
	private bool m_DefaultText = true;
	/// <summary>
	/// True while the input field shows the placeholder text; Save refuses to save while it is set,
	/// and the first focus clears the field.
	/// </summary>
	private bool m_FirstShowSave = true;
	/// <summary>
	/// Alpha 0 keeps an unselected radio highlight invisible; the selected tint is a faint 0.15
	/// alpha white.
	/// </summary>
	private Color m_NormalColor = new Color(1,1,1,0);
	private Color m_SelectedColor = new Color(1,1,1,0.15f);
	
	// other
	private UIRadioBtn m_SelectedItem;
	/// <summary>
	/// Prefills the save field in save mode and names the game that TransitionEndDelegate loads.
	/// </summary>
	private string m_LastSaveName = string.Empty;
	
	/// <summary>
	/// Set by Load; the actual load is deferred until the dismiss transition finishes.
	/// </summary>
	private bool m_LoadSavedGame;
	
	#region Cloud save
	
	private bool isLogged = false;
	private bool getCloud = false;
	private bool check = false;
	private bool checkToDelete = false;
	private bool isBoughtCheck = false;
	
	/// <summary>
	/// Parallel lists kept in step with m_SavedGameList; NameList entries carry the ".xml" suffix,
	/// and XmlList holds the string "null" for entries that come from local files.
	/// </summary>
	public List<Texture2D> ImageList = new List<Texture2D>();
	public List<string> NameList = new List<string>();
	public List<string> XmlList = new List<string>();
	private List<DateTime> DateList = new List<DateTime>();
	
	
	/// <summary>
	/// Cloud state flags; ShowGames resets check, isBoughtCheck and isLogged after each cloud
	/// listing.
	/// </summary>
	private float timer = 10.0f;
	private string cloudstring;
	private string data = string.Empty;
	
	
	
	#endregion
	
	void Awake()
	{
		// Keeps the first instance; any later copy destroys its own GameObject.
		if (m_Instance == null)
			m_Instance = this;
		else
		{
			Destroy(gameObject);
			Debug.LogWarning("Tried to create another SaveLoadMenu");
		}
		
		FontManager.m_instance.setChildren (gameObject);
	}
	
	public static SaveLoadMenu GetInstance()
	{
		return m_Instance;
	}
	
	/// <summary>
	/// Places the panel off screen and attaches the slide animations to transition 0 (bring in:
	/// outPos to inPos) and transition 2 (dismiss: inPos to outPos). Only the dismiss transition
	/// has an end delegate, which is what runs deferred loads.
	/// </summary>
	void Start ()
	{
		DontDestroyOnLoad(gameObject);
		
		// transitions
		Vector3 inPos = new Vector3(0.0f, 0.0f, -46.0f);
		Vector3 outPos = new Vector3(0.0f, -30.0f, -46.0f);
		gameObject.transform.position = outPos;
		m_Panel = gameObject.GetComponent<UIBistateInteractivePanel>();
		
		EZTransition transition = m_Panel.Transitions.list[0];
		AnimParams animParams = transition.AddElement(EZAnimation.ANIM_TYPE.POSITION_LOCAL);
		animParams.easing = EZAnimation.EASING_TYPE.Linear;
		animParams.mode = EZAnimation.ANIM_MODE.FromTo;
		animParams.vec = outPos;
		animParams.vec2 = inPos;
		transition.AddTransitionStartDelegate(TransitionStartDelegate);
		
		transition = m_Panel.Transitions.list[2];
		animParams = transition.AddElement(EZAnimation.ANIM_TYPE.POSITION_LOCAL);
		animParams.easing = EZAnimation.EASING_TYPE.Linear;
		animParams.mode = EZAnimation.ANIM_MODE.FromTo;
		animParams.vec = inPos;
		animParams.vec2 = outPos;
		transition.AddTransitionStartDelegate(TransitionStartDelegate);
		transition.AddTransitionEndDelegate(TransitionEndDelegate);
		
		GameManager.GetInstance().SetupButtonTransitions(gameObject);
		GameManager.GetInstance().SetupButtonSFX(gameObject);
		
		// for save name input
		m_SaveNameInput.SetFocusDelegate(FocusSaveName);
		m_SaveNameInput.SetValidationDelegate(ValidateSaveName);
		
		// get the save camera and copy it into the menu scene
		GameObject cameraInstance = Instantiate(m_SaveCameraPrefab, Camera.main.gameObject.transform.position, Quaternion.identity) as GameObject;
		cameraInstance.transform.parent = gameObject.transform.parent;
		m_SaveCamera = cameraInstance.GetComponent<Camera>();
		DontDestroyOnLoad(cameraInstance);
		
		// confirmation
		m_ConfirmationBox = GameManager.GetInstance().GetConfirmationBox();
		
		// callbacks
		GooglePlusManager.Instance.OnLoadCloudCallBack += OnLoadCloudCallBack;
		GooglePlusManager.Instance.OnSaveCloudCallBack += OnSaveCloudCallBack;
		ShowSavedGames();
		isBoughtCheck = false;
	}
	
	void OnDestroy()
	{
		GooglePlusManager.Instance.OnLoadCloudCallBack -= OnLoadCloudCallBack;
		GooglePlusManager.Instance.OnSaveCloudCallBack -= OnSaveCloudCallBack;
	}
	
	public string StringFromCloud
	{
		set{cloudstring = value;}
		get{return cloudstring;}
	}
	
	/// <summary>
	/// Removes one four-field record (name.xml, date, xml, image) from the cloud string and writes
	/// the result back to cloud slot 0. Example: the string
	/// "a.xml/IsI/d1/IsI/x1/IsI/i1/IsI/b.xml/IsI/d2/IsI/x2/IsI/i2/IsI/" split gives 9 parts, the
	/// last one empty. Deleting "b" matches index 4, so endIndex is 7, and the rebuilt string keeps
	/// only parts 0-3, each followed by "/IsI/".
	/// </summary>
	public void deleteFromCloud(string saveName)
	{
		if(StringFromCloud != null && StringFromCloud.Contains(saveName))
		{
		        string[] tabletext = Regex.Split(StringFromCloud, "/IsI/");
		        int length = tabletext.Length/4;
		        Debug.Log(" ---  " + StringFromCloud);
		        Debug.Log("-- length --- " + length + " " +tabletext.Length + " " +  tabletext[0]);
			saveName = saveName + ".xml";
				
			if(length > 0)
			{
				int startIndex = 0;
				int endIndex = -1;
				bool isMatch = false;
				
				// The last split element comes after the trailing delimiter and is skipped. The
				// record end is taken as the match index plus three.
				for(int i = 0;  i < tabletext.Length - 1; ++i)
				{
					
					if(tabletext[i] == saveName) { startIndex = i;  isMatch = true;}
					if(isMatch && i == startIndex + 3) {endIndex = i; }
					
				}
				
				string newString = string.Empty;
				
				if(endIndex > -1)
				{
					
					Debug.Log(startIndex + " " + endIndex);
					
					for(int i = 0; i < tabletext.Length - 1; ++i)
					{
						if(i < startIndex || i > endIndex )
						{
							newString += tabletext[i] + "/IsI/";
						}
					}
				}
				
				Debug.Log("Removed new string " + newString);
				
				// If no field equals saveName + ".xml" (the Contains check can match a substring),
				// endIndex stays -1 and the cloud is left unchanged.
				if(endIndex > -1)
				{
					GooglePlusManager.Instance.SaveToCloud(System.Text.Encoding.Default.GetBytes(newString), 0);
					StringFromCloud = newString;
				}
				
			}
		}
	}
	
	
	/// <summary>
	/// Rebuilds the displayed list from a cloud string and adds local saves that are not in it. It
	/// expects records in the order name, date, xml, base64 PNG image, with each field followed by
	/// "/IsI/".
	/// </summary>
	private void ShowGames(string str)
	{
		if(str == null) StringFromCloud = string.Empty;
		else
		{
			
			cloudstring = str;

		}
		
		
		
		ImageList.Clear();
		XmlList.Clear();
		DateList.Clear();
		NameList.Clear();

		
		
		string[] tabletext = Regex.Split(str, "/IsI/");
		
		int length = tabletext.Length/4;
		Debug.Log(" ---  " + str);
		
		Debug.Log("-- length --- " + length + " " +tabletext.Length + " " +  tabletext[0]);
		
		if(length > 0)
		{
			int trigger = 0;
			for(int i = 0;  i < tabletext.Length - 1; ++i)
			{
				// trigger cycles 0 to 3 to pick which of the four fields of the current record is
				// being read.
				if(trigger == 0)
				{	
					// A record whose name field lacks ".xml" is taken as an invalid cloud state:
					// slot 0 is overwritten with an empty string and parsing stops, keeping
					// whatever records were already parsed.
					if(!tabletext[i].Contains(".xml")) 
					{
						GooglePlusManager.Instance.SaveToCloud(System.Text.Encoding.Default.GetBytes(string.Empty), 0);
						StringFromCloud = string.Empty;
						
						break;
						
					}
					NameList.Add(tabletext[i]);
					Debug.Log(NameList[NameList.Count -1]);
					trigger++;
				}
				else if(trigger == 1)
				{
					Debug.Log("Date " + tabletext[i]);
					// DateTime.Parse uses the current culture, so the stored date text must be in
					// a form it accepts.
					DateList.Add(DateTime.Parse(tabletext[i]));
					trigger++;
				}
				else if(trigger == 2)
				{
					XmlList.Add(tabletext[i]);
					trigger++;
				}
				else if(trigger == 3)
				{
					// LoadImage replaces the 128x80 placeholder size with the decoded PNG's own
					// size.
					Texture2D MyTexture = new Texture2D(128,80);
					MyTexture.LoadImage(Convert.FromBase64String(tabletext[i]));
					ImageList.Add(MyTexture);
					trigger = 0;
				}
				
			}
		}
		
		
		
		DirectoryInfo info = new DirectoryInfo(Application.persistentDataPath);
		FileInfo[] fileInfo = info.GetFiles("*.xml");
		
		
		Debug.Log(" --- from file --- " + fileInfo.Length);
		
		

		for (int i=0; i<fileInfo.Length; i++)
		{
			// Local files already named in the cloud listing are skipped, so each save name
			// appears only once.
			if(NameList.Count > 0)
			{
				if(!NameList.Contains(fileInfo[i].Name))
				{
					Debug.Log(NameList[0] + " form files " + fileInfo[i].Name + " i - " +i);
					NameList.Add(fileInfo[i].Name);
					DateList.Add(fileInfo[i].LastWriteTime);
					XmlList.Add("null");
					
					
					string tempString = fileInfo[i].Name.Replace(".xml", string.Empty);
					
					string imgPath =  "file:///" + Application.persistentDataPath + "/" + tempString.Replace(" ", "%20") + ".png";
					// create the WWW form to read the file
					WWW www = new WWW(imgPath);
					// Blocks the main thread until the local file read finishes, so the image
					// lands at the same index as its name.
					while (!www.isDone) { }
					ImageList.Add(www.textureNonReadable);
				}
			}
			else
			{
					Debug.Log( " form files " + fileInfo[i].Name + " i - " +i);
					NameList.Add(fileInfo[i].Name);
					DateList.Add(fileInfo[i].LastWriteTime);
					XmlList.Add("null");
					
					
					string tempString = fileInfo[i].Name.Replace(".xml", string.Empty);
					
					string imgPath =  "file:///" + Application.persistentDataPath + "/" + tempString.Replace(" ", "%20") + ".png";
					// create the WWW form to read the file
					WWW www = new WWW(imgPath);
					while (!www.isDone) { }
					ImageList.Add(www.textureNonReadable);
			}
		}
		
		// Exchange sort, newest first: for each i, any later entry with a newer date is swapped
		// into i, so after the inner loop position i holds the latest date among i..end. All four
		// lists are swapped together to keep their indices aligned.
		for (int i=0; i<DateList.Count; i++)
		{
			
			for (int j=1; j<DateList.Count - i; j++)
			{
				if (DateList[i] < DateList[i+j])
				{
					string DXml = XmlList[i];
					
					DateTime DTime = DateList[i];
					string DString = NameList[i];
					Texture2D DImage = ImageList[i];
					
					
					ImageList[i] = ImageList[i+j];
					NameList[i] = NameList[i+j];
					DateList[i] = DateList[i+j];
					XmlList[i] = XmlList[i+j];
					
					XmlList[i+j] = DXml;
					ImageList[i+j] = DImage;
					NameList[i+j] = DString;
					DateList[i+j] = DTime;
				}
			}
		}
		
		m_SavedGameList.ClearList(true);
		
		Debug.Log("ilosc savow " + DateList.Count);
		for (int i=0; i<DateList.Count; i++)
		{	
			string tempString = NameList[i].Replace(".xml", string.Empty);
			Debug.Log("save name " + tempString);
			// Items are created without a texture; Update assigns ImageList[i] later, once the
			// counts match.
			UIListItemContainer lic = MakeListItem(tempString, null);
			m_SavedGameList.AddItem(lic);
			
		}
		Debug.Log ("- Done from cloud");
		
		
		check = false;
		isBoughtCheck = false;
		
		isLogged = false;
	}
	
	/// <summary>
	/// Slot 0 carries the save listing and slot 1 the purchase flag, which counts as bought only
	/// when the text is exactly "GamePurchased". The main-menu input unblock is scheduled whether
	/// or not the load succeeded.
	/// </summary>
	void OnLoadCloudCallBack(int slot, byte[] data, bool success)
	{
	
		if(success)
		{
			
			if (slot == 0)
			{
				Debug.Log("Odczyt z cloud zakonczony sukcesem - " + (data != null ? System.Text.Encoding.Default.GetString(data) : "null") + " - slot - " + slot.ToString());
				if(data != null)
				{
					
					ShowGames(System.Text.Encoding.Default.GetString(data));
				}
			}
			else if(slot == 1)
			{
			
				if(data != null)
				{
					string str = System.Text.Encoding.Default.GetString(data);
					if(str == "GamePurchased")
					{
						GameManager.GetInstance().LoadGamePurchase(true);
					}
					else
					{
						GameManager.GetInstance().LoadGamePurchase(false);
					}
				}
			}
		}
		
		if(MainMenu.m_Instance)StartCoroutine(delay());
	}
	
	/// <summary>
	/// Waits one second after a cloud load before unblocking the main menu input.
	/// </summary>
	IEnumerator delay()
	{
		yield return  new WaitForSeconds(1.0f);
		
		Debug.Log("Odblokowano input po loadowaniu z clouda");
		
		MainMenu.m_Instance.BlockInput(false);
		
	}
	
	void OnSaveCloudCallBack(bool success)
	{
		if (success)
        {
        Debug.Log("File Saved to cloud");
		}
		else
		{
			Debug.Log("File NOT Saved to cloud ! ! ! ! ");
		}
	}
	
	

	
	/// <summary>
	/// Local-only version of the listing: it clears everything and rebuilds from the .xml files,
	/// using the same thumbnail lookup and newest-first sort as ShowGames.
	/// </summary>
	public void ShowSavedGames()
	{
		// remove previous items
		m_SavedGameList.ClearList(true);
		
		ImageList.Clear();
		XmlList.Clear();
		DateList.Clear();
		NameList.Clear();
		
		// populate list items
		DirectoryInfo info = new DirectoryInfo(Application.persistentDataPath);
		FileInfo[] fileInfo = info.GetFiles("*.xml");
		
		for (int i=0; i<fileInfo.Length; i++)
		{
			if(!NameList.Contains(fileInfo[i].Name))
			{
				NameList.Add(fileInfo[i].Name);
				DateList.Add(fileInfo[i].LastWriteTime);
				XmlList.Add("null");
				string tempString = fileInfo[i].Name.Replace(".xml", string.Empty);
			
				string imgPath =  "file:///" + Application.persistentDataPath + "/" + tempString.Replace(" ", "%20") + ".png";
				// create the WWW form to read the file
				WWW www = new WWW(imgPath);
				while (!www.isDone) { }
				ImageList.Add(www.textureNonReadable);
			}
		}
		
		for (int i=0; i<DateList.Count; i++)
		{
			
			for (int j=1; j<DateList.Count - i; j++)
			{
				if (DateList[i] < DateList[i+j])
				{
					string DXml = XmlList[i];
					DateTime DTime = DateList[i];
					string DString = NameList[i];
					Texture2D DImage = ImageList[i];
					
					ImageList[i] = ImageList[i+j];
					NameList[i] = NameList[i+j];
					DateList[i] = DateList[i+j];
					XmlList[i] = XmlList[i+j];
					
					XmlList[i+j] = DXml;
					ImageList[i+j] = DImage;
					NameList[i+j] = DString;
					DateList[i+j] = DTime;
				}
			}
		}
		
		for (int i=0; i<DateList.Count; i++)
		{	
			string tempString = NameList[i].Replace(".xml", string.Empty);
			UIListItemContainer lic = MakeListItem(tempString, null);
			m_SavedGameList.AddItem(lic);
			
		}
		
	}
	
	/// <summary>
	/// Textures are assigned only while the panel is showing and every list item has an image.
	/// Items that are not active in the hierarchy (for example, scrolled out by the list) have
	/// their texture cleared, and active items get it back.
	/// </summary>
	void Update()
	{
		if(m_Panel.IsShowing && ImageList.Count > 0 && ImageList.Count == m_SavedGameList.Count)
		{
			for(int i = 0; i < m_SavedGameList.Count; ++i)
			{
				UIButton rend = m_SavedGameList.GetItem(i).gameObject.GetComponentsInChildren<UIButton> (true)[0] as UIButton;
				
				if(rend.gameObject.activeInHierarchy && rend.renderer.material.mainTexture == null)
				{
					rend.renderer.material.mainTexture = ImageList[i];
				}
				else if (!rend.gameObject.activeInHierarchy && rend.renderer.material.mainTexture != null)
				{
					rend.renderer.material.mainTexture = null;
				}
			}
		}
		
		// check if a load confirmation box is in effect
		if (m_ConfirmationState == eConfirmationState.ConfirmLoad)
		{
			// GetResponse returns 0 while unanswered; 1 is the first (yes) button, and any other
			// positive value just closes the question.
			if (m_ConfirmationBox.GetResponse() > 0)
			{
				if (m_ConfirmationBox.GetResponse() == 1) // 'yes' button
				{
					Load();
				}
				
				m_ConfirmationBox.ResetResponse();
				m_ConfirmationState = eConfirmationState.None;
			}
		}
		// check if a delete confirmation box is in effect
		else if (m_ConfirmationState == eConfirmationState.ConfirmDelete)
		{
			if (m_ConfirmationBox.GetResponse() > 0)
			{
				if (m_ConfirmationBox.GetResponse() == 1) // 'yes' button
				{
					Delete();
				}
				
				m_ConfirmationBox.ResetResponse();
				m_ConfirmationState = eConfirmationState.None;
			}
		}
	}
	
	/// <summary>
	/// Pausing and the default pointer apply only inside a game scene; transitions are told apart
	/// by their names.
	/// </summary>
	private void TransitionStartDelegate(EZTransition transition)
	{
		if (GameManager.GetInstance().IsCurrentSceneInGame())
		{
			if (transition.name == "Bring In Forward")
			{
				PlayerController.GetInstance().PauseGame(true);
				GameManager.GetInstance().ShowDefaultPointer(true);
			}
			else if (transition.name == "Dismiss Forward")
			{
				PlayerController.GetInstance().PauseGame(false);
				GameManager.GetInstance().ShowDefaultPointer(false);
			}
		}
	}
	
	/// <summary>
	/// Runs at the end of the dismiss transition. It drops item textures so hidden panels hold no
	/// thumbnails, then performs any load that Load queued.
	/// </summary>
	private void TransitionEndDelegate(EZTransition transition)
	{
		// unload textures on save items
		for (int i=0; i<m_SavedGameList.Count; ++i)
		{
			UIButton rend = m_SavedGameList.GetItem(i).gameObject.GetComponentsInChildren<UIButton> (true)[0] as UIButton;
			if (rend.renderer.material.mainTexture != null)
			{
				rend.renderer.material.mainTexture = null;
			}
		}
		
		// load saved game if LoadSavedGame flag is set
		if (m_LoadSavedGame)
		{
			m_LoadSavedGame = false;
			
			// Both managers' isLoaded flags are cleared before GameManager.LoadSavedGame is
			// called.
			InGamePointsManager.instance.isLoaded = false;
			AchievementsManager.GetInstance().isLoaded = false;
			GameManager.GetInstance().LoadSavedGame(m_LastSaveName);
		}
		
		ResetSelection();
	}
	
	#region input field delegates
	
	/// <summary>
	/// Clears the field on the first focus after the placeholder or after ShowForSave, so the user
	/// types into an empty field once and edits freely after that.
	/// </summary>
	private void FocusSaveName(UITextField field)
	{
		if (m_DefaultText)
		{
			m_DefaultText = false;
			m_FirstShowSave = false;
			field.Text = string.Empty;
		}
		else if (m_FirstShowSave)
		{
			m_FirstShowSave = false;
			field.Text = string.Empty;
		}
	}
	
	/// <summary>
	/// Keeps only Unicode letters, digits, underscore and space; for example "My/Save!1" becomes
	/// "MySave1". This keeps the name usable as a file name and avoids the "/IsI/" separator.
	/// </summary>
	private string ValidateSaveName(UITextField field, string text, ref int insertionPoint)
	{
		// remove any text that doesn't match pattern
		text = Regex.Replace(text, @"[^\p{L}\p{N}_ ]", string.Empty);
		
		return text;
	}
	
	#endregion
	
	#region saved game list item
	/// <summary>
	/// The radio button's data holds the save name without ".xml"; Load and Delete read it back
	/// from there.
	/// </summary>
	private UIListItemContainer MakeListItem(string saveName, Texture2D saveImage)
	{
		GameObject item = Instantiate(m_SavedGameItemPrefab) as GameObject;
		
		// set text
		UIListItemContainer lic = item.GetComponent<UIListItemContainer>();
		lic.Text = saveName;
		
		// set radio event
		UIRadioBtn radioBtn = item.GetComponentInChildren<UIRadioBtn>();
		radioBtn.AddValueChangedDelegate(SelectSavedGame);
		radioBtn.data = saveName;
		radioBtn.Color = m_NormalColor;
		
		// load image
		if (saveImage != null)
		{
			item.GetComponentInChildren<UIButton>().renderer.material.mainTexture = saveImage;
		}
		
		return lic;
	}
	
	#endregion
	
	public void Cancel()
	{
		if(MainMenu.m_Instance)
		{
			MainMenu.m_Instance.PanelOn = false;
		}
		m_Panel.Hide();
	}
	
	/// <summary>
	/// Centres a GUILayout area; for example, 400x300 on a 1280x720 screen starts at (440, 210).
	/// </summary>
	void BeginPage(float width, float height)
	{
		GUILayout.BeginArea(new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height));
	}
	
	void EndPage()
	{
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// Renders the save camera into a 128-pixel-wide texture whose height follows the screen
	/// aspect. On 1920x1080 the scale is 128/1920 and the height is 72. It waits for the end of the
	/// frame so the camera has drawn into the texture before ReadPixels copies it from the active
	/// render texture.
	/// </summary>
	IEnumerator SaveWithImage(string saveName)
	{
		// set up save camera
		m_SaveCamera.enabled = true;
		int width = 128;
		float scale = (float)width/(float)Screen.width;
		int height = (int)(Screen.height * scale);
		
		m_SaveCamera.targetTexture = new RenderTexture(width, height, 24);
		yield return new WaitForEndOfFrame();
		
		RenderTexture rt = m_SaveCamera.targetTexture;
		RenderTexture.active = rt;
		
		// save image
		Texture2D saveImage = new Texture2D(rt.width, rt.height, TextureFormat.RGB24, false);
		saveImage.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
		saveImage.Apply();
		
		// clean up save camera
		RenderTexture.active = null;
		Destroy(rt);
		m_SaveCamera.targetTexture = null;
		m_SaveCamera.enabled = false;
		
		// save the game
		GameManager.GetInstance().SaveGame(saveName, saveImage);
		
		// add the new game to the list
		UIListItemContainer lic = MakeListItem(saveName, saveImage);
		
		// Loading the image
        string imgPath =  "file:///" + Application.persistentDataPath + "/" + saveName.Replace(" ", "%20") + ".png";
		// create the WWW form to read the file
        WWW www = new WWW(imgPath);
        // Reads back the .png that SaveGame wrote, so ImageList holds the same kind of texture
        // that the listing code loads.
        yield return www;
		
		if (m_SavedGameList.Count == 0)
		{
			m_SavedGameList.AddItem(lic);
			ImageList.Add(www.textureNonReadable);
			NameList.Add(saveName + ".xml");
			DateList.Add(System.DateTime.Now);
			XmlList.Add("null");
		}
		else
		{
			// An older entry with the same name is removed from the list item and from all four
			// lists, and the new save is inserted at index 0 as the newest.
			for (int i=0; i< m_SavedGameList.Count; i++)
			{
				if(m_SavedGameList.GetItem(i).Text.CompareTo(saveName) == 0)
				{
				
					m_SavedGameList.RemoveItem(i, true);
					ImageList.RemoveAt(i);
					NameList.RemoveAt(i);
					DateList.RemoveAt(i);
					XmlList.RemoveAt(i);
				
				}
			}
			
			m_SavedGameList.InsertItem(lic, 0);
			ImageList.Insert(0, www.textureNonReadable);
			NameList.Insert(0, saveName + ".xml");
			DateList.Insert(0, System.DateTime.Now);
			XmlList.Insert(0, "null");
		}
	}
	
	/// <summary>
	/// Matches on the displayed name, which has no ".xml" suffix; an empty name never counts as
	/// existing.
	/// </summary>
	bool SaveExists(string saveName)
	{
		if (saveName != string.Empty)
		{
			for (int i=0; i<m_SavedGameList.Count; ++i)
			{
				if (m_SavedGameList.GetItem(i).Text.CompareTo(saveName) == 0)
				{
					return true;
				}
				
				
				
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Selecting an item highlights it and copies its name into the input field. Clearing both
	/// placeholder flags stops the next focus from wiping that name.
	/// </summary>
	void SelectSavedGame(IUIObject obj)
	{
		// reset previous selection
		ResetSelection();
		
		// set current selection
		UIRadioBtn rb = (UIRadioBtn)obj;
		m_SelectedItem = rb;
		m_SelectedItem.Color = m_SelectedColor;
		
		// remove dummy focus text
		m_SaveNameInput.gameObject.GetComponentInChildren<SpriteText>().gameObject.transform.localPosition = Vector3.zero;
		
		// sync save game name field with selection
		m_SaveNameInput.Text = (string)(obj.Data);
		m_DefaultText = false;
		m_FirstShowSave = false;
		
	}
	
	void ResetSelection()
	{
		if (m_SelectedItem != null)
		{
			m_SelectedItem.Value = false;
			m_SelectedItem.Color = m_NormalColor;
			
			m_SelectedItem = null;
		}
	}
	
	
	
	#region permissions
	
	/// <summary>
	/// Save mode prefills the field with the last name used, or with the localized placeholder if
	/// there is none.
	/// </summary>
	public void ShowForSave()
	{
		m_TitleSave.SetActive(true);
		m_TitleLoad.SetActive(false);
		m_SaveButton.SetActive(true);
		m_LoadButton.SetActive(false);
		m_SaveNameInput.controlIsEnabled = true;
		if (m_LastSaveName == string.Empty)
		{
			m_SaveNameInput.Text = "<stringid:1,21>";
			m_DefaultText = true;
		}
		else
		{
			m_SaveNameInput.Text = m_LastSaveName;
		}
		m_SavedGameList.ScrollListTo(0.0f);
		m_FirstShowSave = true;
	}
	
	/// <summary>
	/// Load mode disables typing and shows a localized prompt in the field.
	/// </summary>
	public void ShowForLoad()
	{
		m_TitleLoad.SetActive(true);
		m_TitleSave.SetActive(false);
		m_LoadButton.SetActive(true);
		m_SaveButton.SetActive(false);
		m_SaveNameInput.controlIsEnabled = false;
		m_SaveNameInput.Text = "<stringid:1,22>";
		m_SavedGameList.ScrollListTo(0.0f);
	}
	
	#endregion
	
	#region button actions
	
	/// <summary>
	/// An empty field or a field still showing the placeholder is ignored. The panel hides at once
	/// while the coroutine keeps running on this persistent object.
	/// </summary>
	private void Save()
	{
		
		if (m_SaveNameInput.Text != string.Empty && !m_DefaultText)
		{
			StartCoroutine(SaveWithImage (m_SaveNameInput.Text));
			m_LastSaveName = m_SaveNameInput.Text;
			m_Panel.Hide();
			
			
			
		}
	}
	
	/// <summary>
	/// In a game scene the user must confirm, because loading replaces the current game; from the
	/// menu the load starts without asking.
	/// </summary>
	private void ConfirmLoad()
	{
		if (GameManager.GetInstance().IsCurrentSceneInGame())
		{
			if (m_SelectedItem != null)
			{
				m_ConfirmationBox.SetQuestionText("<stringid:1,26>");
				m_ConfirmationBox.SetButton1Text("<stringid:1,24>");
				m_ConfirmationBox.SetButton2Text("<stringid:1,25>");
				m_ConfirmationBox.Show();
				m_ConfirmationState = eConfirmationState.ConfirmLoad;
			}
		}
		else
		{
			Load();
		}
	}
	
	/// <summary>
	/// Only queues the load and blocks input; TransitionEndDelegate performs it once the panel has
	/// finished hiding.
	/// </summary>
	private void Load()
	{
		if (m_SelectedItem != null)
		{
			m_LastSaveName = m_SelectedItem.Data.ToString();
			Debug.Log(m_LastSaveName);
			m_LoadSavedGame = true;
			m_Panel.Hide();
			GameManager.GetInstance().BlockInput(true);
		}
	}
	
	private void ConfirmDelete()
	{
		if (m_SelectedItem != null)
		{
			m_ConfirmationBox.SetQuestionText("<stringid:1,23>");
			m_ConfirmationBox.SetButton1Text("<stringid:1,24>");
			m_ConfirmationBox.SetButton2Text("<stringid:1,25>");
			m_ConfirmationBox.Show();
			m_ConfirmationState = eConfirmationState.ConfirmDelete;
		}
	}
	
	/// <summary>
	/// Deletes from the cloud only when authenticated, then through GameManager. It then removes
	/// the matching list item, found via the radio button's parent container, at the same index
	/// from all four lists.
	/// </summary>
	private void Delete()
	{
		Debug.Log("delete");
		if (m_SelectedItem != null)
		{
			
			Debug.Log(m_SelectedItem.Data.ToString());
			
			if(GooglePlusManager.Instance.Authenticated)
			{
				deleteFromCloud(m_SelectedItem.Data.ToString());
			}
			
			GameManager.GetInstance().DeleteSavedGame(m_SelectedItem.Data.ToString());
			UIListItemContainer lic = m_SelectedItem.gameObject.transform.parent.GetComponent<UIListItemContainer>();
	 		for (int i=0; i<m_SavedGameList.Count; ++i)
			{
				if (m_SavedGameList.GetItem(i) == lic)
				{
					m_SavedGameList.RemoveItem(i, true);
					ImageList.RemoveAt(i);
					XmlList.RemoveAt(i);
					NameList.RemoveAt(i);
					DateList.RemoveAt(i);
					break;
				}
			}
			
			m_SelectedItem = null;
			m_SaveNameInput.Text = string.Empty;
		}
	}
	
	#endregion
	
	/// <summary>
	/// Reports true while the panel is showing, so the back key can be routed here.
	/// </summary>
	public static bool AndroidBackable()
	{
		if (m_Instance == null || m_Instance.m_Panel == null)
			return false;
		return m_Instance.m_Panel.IsShowing;
	}
	
	/// <summary>
	/// Back acts as Cancel only when no transition is running and no confirmation is pending.
	/// </summary>
	public static void AndroidBack()
	{
		if (m_Instance != null && m_Instance.m_Panel != null &&
			!m_Instance.m_Panel.IsTransitioning &&
			m_Instance.m_ConfirmationState == eConfirmationState.None)
		{
			m_Instance.Cancel();
		}
	}
}
