// The game's own inventory, written from its callers (InventoryMenu, VerbMenu, GameManager's save and load). A
// component on GameManager's game-data prefab: one item per eInventoryItem member except None, in enum order, so
// (int)itemID indexes the list; one item may be selected and is shown on the verb menu's quick slot.
using System;
using System.Collections.Generic;
using UnityEngine;

public class InventoryManager : MonoBehaviour
{
	public class InventoryItem
	{
		public eInventoryItem itemID;
		public eInventoryItemState itemState;
		public Texture2D itemImage;
	}

	private static InventoryManager m_Instance;

	// item pictures, indexed by (int)eInventoryItem; filled in the inspector
	public Texture2D[] m_ItemImages;

	private List<InventoryItem> m_InventoryItemsList;
	private InventoryItem m_SelectedItem = null;

	private void Awake()
	{
		// the newest game data wins (StartNewGame replaces the prefab instance)
		m_Instance = this;

		m_InventoryItemsList = new List<InventoryItem>();
		foreach (eInventoryItem itemID in Enum.GetValues(typeof(eInventoryItem)))
		{
			if (itemID == eInventoryItem.None)
			{
				continue;
			}

			InventoryItem item = new InventoryItem();
			item.itemID = itemID;
			item.itemState = eInventoryItemState.NotHeld;
			if (m_ItemImages != null && (int)itemID < m_ItemImages.Length)
			{
				item.itemImage = m_ItemImages[(int)itemID];
			}
			m_InventoryItemsList.Add(item);
		}
	}

	public static InventoryManager GetInstance()
	{
		return m_Instance;
	}

	public List<InventoryItem> GetInventoryItemsList()
	{
		return m_InventoryItemsList;
	}

	public void SetItemState(eInventoryItem itemID, eInventoryItemState itemState)
	{
		if (itemID == eInventoryItem.None)
		{
			return;
		}

		InventoryItem item = m_InventoryItemsList[(int)itemID];
		item.itemState = itemState;

		// an item that leaves the inventory cannot stay selected
		if (item == m_SelectedItem && itemState != eInventoryItemState.InInventory)
		{
			DeselectItem();
		}
	}

	public void SelectItem(InventoryItem item)
	{
		m_SelectedItem = item;
		SetSelectedItemImage();
	}

	public void DeselectItem()
	{
		m_SelectedItem = null;

		VerbMenu verbMenu = VerbMenu.GetInstance();
		if (verbMenu != null && verbMenu.m_InventoryItemImage != null)
		{
			verbMenu.m_InventoryItemImage.gameObject.SetActive(false);
		}
	}

	public InventoryItem GetSelectedItem()
	{
		return m_SelectedItem;
	}

	// Shows the selected item's picture on the verb menu's quick slot and returns that button;
	// null when there is no verb menu (or slot) or nothing is selected.
	public UIButton SetSelectedItemImage()
	{
		VerbMenu verbMenu = VerbMenu.GetInstance();
		if (verbMenu == null || m_SelectedItem == null)
		{
			return null;
		}

		UIButton quickSlot = verbMenu.m_InventoryItemImage;
		if (quickSlot == null)
		{
			return null;
		}

		quickSlot.gameObject.SetActive(true);
		if (m_SelectedItem.itemImage != null)
		{
			quickSlot.renderer.material.mainTexture = m_SelectedItem.itemImage;
		}

		return quickSlot;
	}
}
