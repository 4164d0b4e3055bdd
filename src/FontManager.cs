/*
 * Replaces the fonts and materials of SpriteText objects when the current language is Russian or
 * Ukrainian. Awake records the instance and runs check over every SpriteText in the scene.
 * setChildren does the same for one object's children. applyFont chooses each replacement from
 * fontLib by the name of the text's current material.
 */
using System;
using UnityEngine;
using MelraNo.Localization;

public class FontManager : MonoBehaviour
{
	[Serializable]
	public class FontToChange
	{
		public Material mat;
		public TextAsset txt;
	}
	private enum Fonts
	{
		Upheaval=0,
		UKIJKuYB
	};
	public static FontManager m_instance;
	/// <summary>
	/// This is indexed by the Fonts enum, so slot 0 must hold the Upheaval pair and slot 1 the
	/// UKIJKuYB pair.
	/// </summary>
	public FontToChange[] fontLib = new FontToChange[4];

	void Awake()
	{
		m_instance=this;
		check();
	}
	void Start()
	{
		
	}
	public void check()
	{
		if(LocalizationManager.m_CurrentLanguage==LocalizationManager.Language.Russian||LocalizationManager.m_CurrentLanguage==LocalizationManager.Language.Ukrainian)
		{
			UnityEngine.Object[] arr=FindSceneObjectsOfType(typeof(SpriteText));
			applyFont((SpriteText[])arr,arr.Length);
		}
	}

	public void setChildren(GameObject g)
	{
		if(LocalizationManager.m_CurrentLanguage==LocalizationManager.Language.Russian||LocalizationManager.m_CurrentLanguage==LocalizationManager.Language.Ukrainian)
		{
			Component[] arr=g.GetComponentsInChildren<SpriteText>();
			applyFont((SpriteText[])arr,arr.Length);
		}
	
	}
	/// <summary>
	/// Only the first objt entries of tab are processed. A text whose material name contains
	/// neither key is left unchanged.
	/// </summary>
	private void applyFont(SpriteText [] tab,int objt)
	{
		SpriteText [] objs = new SpriteText[objt];
		for(int i=0; i<objs.Length; i++)
			{
			objs[i]=tab[i];
				if(objs[i].renderer.material.name.Contains("EditUndo"))
				{
					objs[i].renderer.material=fontLib[(int)Fonts.Upheaval].mat;
					objs[i].font=fontLib[(int)Fonts.Upheaval].txt;
					Debug.Log("jest editundo");
				}
				else
				if(objs[i].renderer.material.name.Contains("AnconaCDHeavy"))
				{
					
					objs[i].renderer.material=fontLib[(int)Fonts.UKIJKuYB].mat;
					objs[i].font=fontLib[(int)Fonts.UKIJKuYB].txt;
					// The character size drops by 0.2 on each swap, on top of the new font.
					objs[i].characterSize-=0.2f;
					Debug.Log("jest AnacondaCd");
				}
		}
	
	}
}
