using UnityEngine;

/// <summary>
/// Preparation-screen controller tying the shop, the description panel and the inventory together,
/// and the only place that moves money between the budget and the bought items.
/// </summary>
public class InventoryBuilder : BaseClass
{
	protected ClickableItem m_SelectedItem; // This is the currently selected item in ItemShop

	protected ItemShop m_ItemShop;
	protected ItemDescription m_ItemDescription;
	protected Inventory m_Inventory;

	void Awake()
	{
		// Child names must match the prefab exactly; a missing child makes FindChild return null
		// and the GetComponent call throw.
		m_ItemShop = transform.FindChild( "ItemShop" ).GetComponent<ItemShop>();
		m_ItemDescription = transform.FindChild( "ItemDescription" ).GetComponent<ItemDescription>();
		m_Inventory = transform.FindChild( "Inventory" ).GetComponent<Inventory>();
	}

	// Initializes the InventoryBuilder to default
	public void Initialize()
	{
		m_ItemShop.Initialize();
		// The shop always has its first slot filled here, so m_SelectedItem is non-null after
		// Initialize and UpdateItems can dereference it.
		m_SelectedItem = m_ItemShop.GetFirstItem();
		m_ItemDescription.ShowItemData( m_SelectedItem.Item );
		UpdateItems();
	}
	
	// Initializes the InventoryBuilder with the returned inventory content
	public void Initialize( InventoryItem[] inventoryBackUp )
	{
		// Shop Initialize resets Money to the level budget, so it must run before the restored
		// items are charged against it.
		m_ItemShop.Initialize();
		m_SelectedItem = m_ItemShop.GetFirstItem();
		m_ItemDescription.ShowItemData( m_SelectedItem.Item );
		
		// Put items in inventory (from saving)
		PreparationScreen prepScreen = PreparationScreen.Instance;
		
		// Restored items are re-bought one unit at a time, so the budget ends as budget minus the
		// cost of every unit, e.g. 500 with three 50-cost units leaves 350.
		foreach( InventoryItem inventoryItem in inventoryBackUp )
		{
			// If it is not a NULLPTR
			if( inventoryItem.m_Item != null )
			{
				// If item is Unique
				if( inventoryItem.m_Item.IsUnique == true )
				{
					// A unique item is added once regardless of its stored stack count.
					m_Inventory.AddItem( inventoryItem.m_Item );
					prepScreen.Money -= inventoryItem.m_Item.Cost;
				}
				// If item is not Unique
				else
				{
					// m_StackCurrent is unsigned, so a zero count adds nothing and never
					// underflows.
					for( uint i = 0; i < inventoryItem.m_StackCurrent; i++ )
					{
						m_Inventory.AddItem( inventoryItem.m_Item );
						prepScreen.Money -= inventoryItem.m_Item.Cost;
					}
				}
			}
		}
		
		UpdateItems();
	}
	
	// Manages the user clicks
	public void ManageClick( Vector2 contact )
	{
		// If it is the click on ClearButton
		if( m_Inventory.IsClearButtonClicked( contact ) )
		{
			// Take the first item of the inventory
			ClickableItem item = m_Inventory.GetFirstClickableItem();
			
			// If it is not a Null Item
			while( item.Item != null )
			{
				// Give back the money for that item
				PreparationScreen.Instance.Money = PreparationScreen.Instance.Money + item.Item.Cost;
				
				// Remove the item
				m_Inventory.RemoveItem( item );
				
				// Take the first item of the inventory
				item = m_Inventory.GetFirstClickableItem();
			}
		}
		else
		{
			// Get the clicked item (from ItemShop)
			ClickableItem clickedItem = m_ItemShop.GetClickedItem( contact );
			
			// If it is a valid item
			if( clickedItem )
			{
				// If it is the currently selected item
				if( m_SelectedItem && m_SelectedItem.Item == clickedItem.Item )
				{
					// AND we have enough money AND we can add item to the inventory
					if( PreparationScreen.Instance.Money >= m_SelectedItem.Item.Cost && m_Inventory.AddItem( m_SelectedItem.Item ) )
					{
						// Update money
						PreparationScreen.Instance.Money = PreparationScreen.Instance.Money - m_SelectedItem.Item.Cost;
					}
				}
				else
				{
					// If selected item exists, hide animation
					if( m_SelectedItem )
					{
						// Only one item animation is shown at a time in the description panel, so
						// the previous one is switched off before another is parented there.
						m_SelectedItem.Item.Anim.SetActive( false );
					}
					
					// Select the new clicked item
					m_SelectedItem = clickedItem;
					
					// Update the item description
					m_ItemDescription.ShowItemData( m_SelectedItem.Item );
				}
			}
			else
			{		
				// Otherwise it could be an item (from Inventory)
				clickedItem = m_Inventory.GetClickedItem( contact );
				
				// If it is a valid item
				if( clickedItem )
				{
					// If it is the currently selected item
					if( m_SelectedItem && m_SelectedItem.Item == clickedItem.Item )
					{
						// Cache the Item before removal so the refund still uses its cost even if
						// removal clears the clickable slot.
						Item item = m_SelectedItem.Item;
						
						// Remove the selected item from inventory
						if( m_Inventory.RemoveItem( clickedItem ) )
						{
							// Give back the money for the selected item
							PreparationScreen.Instance.Money = PreparationScreen.Instance.Money + item.Cost;
						}
					}
					else
					{
						// If selected item exists, hide animation
						if( m_SelectedItem )
						{
							m_SelectedItem.Item.Anim.SetActive( false );
						}
						
						// Select the new clicked item
						m_SelectedItem = m_ItemShop.FindClickableItemOfThisType( clickedItem.Item );
						
						// Update the item description
						m_ItemDescription.ShowItemData( m_SelectedItem.Item );
					}
				}
			}
		}
		
		// Runs after every click, even one that hit nothing, so button and grey states always
		// follow the latest money and selection.
		UpdateItems();
	}

	public void Show()
	{
		// Showing and hiding only moves the panel on z, keeping x and y; -20 puts it out of the
		// rendered depth while the object stays active.
		transform.localPosition = new Vector3( transform.localPosition.x, transform.localPosition.y, 0.0f );
	}

	public void Hide()
	{
		transform.localPosition = new Vector3( transform.localPosition.x, transform.localPosition.y, -20.0f );
	}
	
	// Returns the Item from the inventory at position 'index'
	public Item GetItemAt( int index )
	{
		return m_Inventory.GetItemAt( index );
	}

	public uint GetItemQuantityAt( int index )
	{
		return m_Inventory.GetItemQuantityAt( index );
	}

	public void UpdateItems()
	{
		// Requires a selected item; calling this before Initialize throws.
		m_Inventory.UpdateRemoveButtons( m_SelectedItem.Item );
		m_ItemShop.UpdateAddButtons( m_SelectedItem.Item, m_Inventory, PreparationScreen.Instance.Money );
	}
}
