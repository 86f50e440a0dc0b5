using UnityEngine;

/// <summary>
/// One slot of the shop, the team or the inventory: the item icon, an optional stack counter, the
/// add and remove buttons and a grey foreground for items that cannot be taken.
/// </summary>
public class ClickableItem : BaseClass
{
	protected Item m_Item;
	protected uint m_StackCurrent;

	protected Renderer m_ItemIcon;
	protected Renderer m_AddButton;
	protected Renderer m_RemoveButton;
	protected Renderer m_GreyForeground;
	protected TextMesh m_Counter;

	void Awake()
	{
		m_ItemIcon = transform.FindChild( "Item" ).renderer;
		m_AddButton = transform.FindChild( "Add_Button" ).renderer;
		m_RemoveButton = transform.FindChild( "Remove_Button" ).renderer;
		m_GreyForeground = transform.FindChild( "Grey_Foreground" ).renderer;

		// Only the inventory slots have a counter; shop and team slots show no count.
		Transform counter = transform.FindChild( "Counter" );
		if( counter )
		{
			m_Counter = counter.GetComponent<TextMesh>();
		}

		// Starts as an empty slot without buttons.
		Item = null;
		HideButtons();
		HideGreyForeground();
	}

	/// <summary>
	/// Null means an empty slot; setting it shows the item's icon, or hides the icon when null.
	/// </summary>
	public Item Item
	{
		set
		{
			m_Item = value;

			if( m_Item != null )
			{
				m_ItemIcon.material = m_Item.Icon;
				m_ItemIcon.enabled = true;
			}
			else
			{
				m_ItemIcon.enabled = false;
			}

			UpdateCounter();
		}
		get { return m_Item; }
	}

	/// <summary>
	/// Units held in this slot; only the inventory uses it, shop and team slots stay at 0.
	/// </summary>
	public uint StackCurrent
	{
		set
		{
			m_StackCurrent = value;
			UpdateCounter();
		}
		get { return m_StackCurrent; }
	}

	public bool IsEmpty()
	{
		return ( m_Item == null );
	}

	public bool IsClicked( Vector2 contact )
	{
		return collider2D.OverlapPoint( contact );
	}

	public void ShowAddButton()
	{
		m_AddButton.enabled = true;
		m_RemoveButton.enabled = false;
	}

	public void ShowRemoveButton()
	{
		m_AddButton.enabled = false;
		m_RemoveButton.enabled = true;
	}

	public void HideButtons()
	{
		m_AddButton.enabled = false;
		m_RemoveButton.enabled = false;
	}

	public void ShowGreyForeground()
	{
		m_GreyForeground.enabled = true;
	}

	public void HideGreyForeground()
	{
		m_GreyForeground.enabled = false;
	}

	protected void UpdateCounter()
	{
		if( m_Counter )
		{
			// A unique tool is only ever held once, so its count is not shown.
			if( m_Item != null && m_Item.IsUnique == false && m_StackCurrent > 0 )
			{
				m_Counter.text = string.Empty + m_StackCurrent;
			}
			else
			{
				m_Counter.text = string.Empty;
			}
		}
	}
}
