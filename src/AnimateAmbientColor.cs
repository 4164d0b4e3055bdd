using System;
using UnityEngine;

public class AnimateAmbientColor : MonoBehaviour
{	
	//The Current Index
	int m_AmbientIndex;				

	//The Next colour in the index
	int m_AmbientNextIndex;			

	// How close we are to completing the change in the Lerp
	float m_AmbientLerp;				

	/// <summary>
	/// An unset or empty array is replaced in Awake by a single grey, so indexing is always valid.
	/// </summary>
	public Color[] m_AmbientColors;		// The Color Array

	/// <summary>
	/// At 0.5, each change from one colour to the next takes two seconds.
	/// </summary>
	public float m_AmbientChangeRate = 0.5f;//How much will be added on the lerp value per second

	/// <summary>
	/// When the random next index equals the current one, it is moved by an offset from 1 to
	/// Length-2 and wrapped. With four colours and current index 2, the next becomes 3 or 0.
	/// </summary>
	void Awake ()
	{
		//Make sure the array is valid
		if( m_AmbientColors == null || m_AmbientColors.Length <= 0)
		{
			//Create a values if it isnt
			m_AmbientColors = new Color[1];
			m_AmbientColors[0] = Color.gray;
		}

		//Select a random index for the current colour
		m_AmbientIndex = UnityEngine.Random.Range(0, m_AmbientColors.Length);

		//Select a next random index
		m_AmbientNextIndex = UnityEngine.Random.Range(0, m_AmbientColors.Length);

		//Limit to only use the next index if it is different from the current index
		if(m_AmbientNextIndex == m_AmbientIndex && m_AmbientColors.Length > 1)
		{
			//Pick a random index that is not the current index
			m_AmbientNextIndex = (m_AmbientNextIndex + UnityEngine.Random.Range(1, (m_AmbientColors.Length-1))) % m_AmbientColors.Length;
		}

		RenderSettings.ambientLight = m_AmbientColors[m_AmbientIndex];
	}

	/// <summary>
	/// With one colour, Awake has already set the light and nothing animates. Subtracting whole
	/// steps keeps the overshoot, so 0.98 plus 0.05 becomes 0.03 rather than 0.
	/// </summary>
	void Update ()
	{
		//If there are more than one ambient colour in the array
		if ( m_AmbientColors.Length > 1 )
		{
			//Add the Change rate to the Lerp value
			m_AmbientLerp += m_AmbientChangeRate * Time.deltaTime;

			//Check if we completed a lerp from one colour to another
			if ( m_AmbientLerp >= 1 )
			{
				//Reset the value
				while ( m_AmbientLerp >= 1.0f )
				{
					//Decrement it until its less than one
					//We do this so we dont lose the extra that we calculate from the Lerp Change rate 
					//and the current deltatime after the if(m_AmbientLerp >= 1)
					m_AmbientLerp--;
				}
				//Set the current Index to the previously reached colour
				m_AmbientIndex = m_AmbientNextIndex;

				//Find a new next index
				m_AmbientNextIndex = UnityEngine.Random.Range(0, m_AmbientColors.Length);


				//Limit to only use the next index if it is different from the current index
				if(m_AmbientNextIndex == m_AmbientIndex)
				{
					// Select a random Ambient colour thats different then the current one
					m_AmbientNextIndex = (m_AmbientNextIndex + UnityEngine.Random.Range(1, (m_AmbientColors.Length-1))) % m_AmbientColors.Length;
				}
			}

			// Lerp between the current colour and the next colour
			// m_AmbientLerp is in between 0 and 1.0f, representing how close to the next colour it should be
			// 0.0f = current , 1.0f = next
			RenderSettings.ambientLight = Color.Lerp(m_AmbientColors[m_AmbientIndex], m_AmbientColors[m_AmbientNextIndex], m_AmbientLerp);
		}	
	}
}
