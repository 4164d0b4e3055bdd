using UnityEngine;

// This Class shows the points earned in the game and plays a sound whenever new points are shown
public class InGamePointsPanel : MonoBehaviour {

	/// <summary>
	/// Last panel to wake wins; there is no duplicate guard.
	/// </summary>
	public static InGamePointsPanel instance;
	//Sprite text where the points are displayed
	public SpriteText m_pointsText;
	public SimpleSprite back;

	public AudioSource sound;

	//the position to show our points
	Vector3 showPosition;
	
	//the position to hide our points
	Vector3 hidePosition;

	Color col = new Color();
	Color col2=new Color();

	void Awake(){
		instance = this;
	}

	void Start()
	{
		// Both positions share depth -40; hidePosition is set but the panel only moves to
		// showPosition here.
		showPosition = new Vector3(9.0f, 10.0f, -40);
		hidePosition = new Vector3(-30.0f, 10.0f, -40);

		col =m_pointsText.renderer.material.GetColor("_Color");

		m_pointsText.Text = InGamePointsManager.instance.checkEarnedPoints().ToString();

		this.transform.position = showPosition;


	}

	//function that takes an int value and displays it in our Sprite text, which starts faded
	//and continuously increases in opacity
	public void showPoints(int p){
		// Fades from 0.3 to 1.0 in 0.01 steps every 0.02 s after a 0.5 s delay: 70 steps, about
		// 1.4 s more.
		col.a = 0.3f;
		m_pointsText.Text = p.ToString();
		m_pointsText.renderer.material.SetColor("_Color", col);
		// A second call while fading adds another repeat, and the fade speeds up until
		// CancelInvoke removes every one.
		InvokeRepeating("AlphaOff", 0.5f, 0.02f );
		sound.Play();
	}

	//function that raises the alpha value until the text is fully opaque
	private void AlphaOff(){
		if(m_pointsText.renderer.material.GetColor("_Color").a>=1.0f){
			CancelInvoke("AlphaOff");
		}
		else{
			col.a+=0.01f;
			m_pointsText.renderer.material.SetColor("_Color", col);
		}
	}

}
