using UnityEngine;

/// <summary>
/// Tool inventory of the preparation screen: five slots named Item0 to Item4 under ItemsOrigin,
/// each holding a stack of one item, kept packed to the left like the team.
/// </summary>
public class Inventory : BaseClass
{
	public const uint nbInventoryMaxSize = 5;

	protected ClickableItem[] m_Items;
	protected GameObject m_ClearButton;

	void Awake()
	{
		m_Items = new ClickableItem[nbInventoryMaxSize];

		Transform itemsOrigin = transform.FindChild( "ItemsOrigin" );

		for( uint i = 0; i < nbInventoryMaxSize; i++ )
		{
			m_Items[i] = itemsOrigin.FindChild( "Item" + i ).GetComponentInChildren<ClickableItem>();
		}

		m_ClearButton = transform.FindChild( "Clear_Button" ).gameObject;
	}

	/// <summary>
	/// Adds one unit: onto the item's stack while below StackMaximum, otherwise into the first
	/// empty slot. Returns false for a unique tool already owned, a full stack or a full
	/// inventory, so the caller charges nothing.
	/// </summary>
	public bool AddItem( Item item )
	{
		foreach( ClickableItem clickableItem in m_Items )
		{
			if( clickableItem.IsEmpty() )
			{
				clickableItem.Item = item;
				clickableItem.StackCurrent = 1;
				return true;
			}
			else if( clickableItem.Item == item )
			{
				// A unique tool is owned once
				if( item.IsUnique == true )
				{
					return false;
				}

				if( item.IsStackable == true )
				{
					if( clickableItem.StackCurrent < item.StackMaximum )
					{
						clickableItem.StackCurrent++;
						return true;
					}

					// The stack is full
					return false;
				}

				// A tool that does not stack takes one more slot; the game merges them at
				// validation (GameManager.CreateInGameInventory).
			}
		}

		return false;
	}

	/// <summary>
	/// Removes one unit; an emptied slot is closed up so slot 0 is empty only when the whole
	/// inventory is.
	/// </summary>
	public bool RemoveItem( ClickableItem clickableItem )
	{
		if( clickableItem.StackCurrent > 1 )
		{
			clickableItem.StackCurrent--;
			return true;
		}

		clickableItem.Item = null;
		clickableItem.StackCurrent = 0;

		// One left-to-right pass moves every later slot down into the single gap.
		for( uint i = 0; i < nbInventoryMaxSize - 1; i++ )
		{
			if( m_Items[i].Item == null )
			{
				m_Items[i].Item = m_Items[i + 1].Item;
				m_Items[i].StackCurrent = m_Items[i + 1].StackCurrent;
				m_Items[i + 1].Item = null;
				m_Items[i + 1].StackCurrent = 0;
			}
		}

		return true;
	}

	public void UpdateRemoveButtons( Item item )
	{
		foreach( ClickableItem clickableItem in m_Items )
		{
			if( clickableItem.IsEmpty() == false && clickableItem.Item == item )
			{
				clickableItem.ShowRemoveButton();
			}
			else
			{
				clickableItem.HideButtons();
			}
		}
	}

	// Get the clicked item in the inventory (otherwise return NULLPTR)
	public ClickableItem GetClickedItem( Vector2 contact )
	{
		foreach( ClickableItem item in m_Items )
		{
			if( item.IsEmpty() == false && item.IsClicked( contact ) )
			{
				return item;
			}
		}

		return null;
	}

	public ClickableItem GetFirstClickableItem()
	{
		return m_Items[0];
	}

	public Item GetItemAt( int index )
	{
		return m_Items[index].Item;
	}

	public uint GetItemQuantityAt( int index )
	{
		return m_Items[index].StackCurrent;
	}

	public bool Contain( Item item )
	{
		foreach( ClickableItem clickableItem in m_Items )
		{
			if( clickableItem.IsEmpty() == false && clickableItem.Item == item )
			{
				return true;
			}
		}

		return false;
	}

	public bool IsClearButtonClicked( Vector2 contact ) { return m_ClearButton.collider2D.OverlapPoint( contact ); }
}
