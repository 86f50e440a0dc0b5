using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shop panel with exactly ten slots named Item0 to Item9 under ItemsOrigin.
/// </summary>
public class ItemShop : BaseClass
{
	protected ClickableItem[] m_Items;
	
	void Awake()
	{
		m_Items = new ClickableItem[10];
		
		Transform itemsOrigin = transform.FindChild( "ItemsOrigin" );
		
		for( uint i = 0; i < 10; i++ )
		{
			m_Items[i] = itemsOrigin.FindChild( "Item" + i ).GetComponentInChildren<ClickableItem>();
		}
	}

	// Initializes the ItemShop to default
	public void Initialize()
	{
		// Reads the level budget and allowed items from the level config for the currently loaded
		// scene.
		LevelConfig config = Core.Instance.GetLevelConfig( Application.loadedLevelName );

		PreparationScreen.Instance.Money = config.m_Money;
		
		IList<Item> items = config.m_ItemsAllowed;
		
		// More than ten allowed items would overflow m_Items; slots past Count keep whatever Item
		// they held.
		for( int i = 0; i < items.Count; i++ )
		{
			m_Items[i].Item = items[i];
		}
	}
	
	// Get the clicked item in the item shop (otherwise return NULLPTR)
	public ClickableItem GetClickedItem( Vector2 contact )
	{
		// Empty slots are skipped so they cannot be selected.
		foreach( ClickableItem item in m_Items )
		{
			if( item.IsEmpty() == false && item.IsClicked( contact ) )
			{
				return item;
			}
		}
		
		return null;
	}
	
	public ClickableItem GetFirstItem()
	{
		return m_Items[0];
	}
	
	public void UpdateAddButtons( Item item, Inventory inventory, float money )
	{
		foreach( ClickableItem clickableItem in m_Items )
		{
			// If item is valid
			if( clickableItem.IsEmpty() == false )
			{
				// If item cost is too high OR the item is already in inventory
				if( clickableItem.Item.Cost > money ||
				   ( clickableItem.Item.IsUnique == true && inventory.Contain( clickableItem.Item ) ) )
				{
					// Do not show any button, and display grey foreground
					clickableItem.HideButtons();
					clickableItem.ShowGreyForeground();
				}
				// If the item is the selected item
				else if( clickableItem.Item == item )
				{
					// Show 'Add' button and hide grey foreground
					clickableItem.ShowAddButton();
					clickableItem.HideGreyForeground();
				}
				else
				{
					// Hide any buttons and grey foreground
					clickableItem.HideButtons();
					clickableItem.HideGreyForeground();
				}
			}
			else
			{
				// Hide any buttons, and display grey foreground
				clickableItem.HideButtons();
				clickableItem.ShowGreyForeground();
			}
		}
	}
	
	/// <summary>
	/// Returns the shop slot showing this item, or null if the shop no longer offers it.
	/// </summary>
	public ClickableItem FindClickableItemOfThisType( Item item )
	{
		foreach( ClickableItem clickableItem in m_Items )
		{
			if( clickableItem.IsEmpty() == false && clickableItem.Item == item )
			{
				return clickableItem;
			}
		}

		return null;
	}

	/// <summary>
	/// Only affordability is checked here; ownership of unique items is ignored.
	/// </summary>
	public void UpdateItemColorDependingOnMoney( float money )
	{
		foreach( ClickableItem clickableItem in m_Items )
		{
			// If item is valid and affordable
			if( clickableItem.IsEmpty() == false && clickableItem.Item.Cost <= money )
			{
				clickableItem.HideGreyForeground();
			}
			else
			{
				clickableItem.ShowGreyForeground();
			}
		}
	}
}
