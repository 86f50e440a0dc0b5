/*
 * Fills a detail panel for one Item. It writes the name, the description, the price with a "$"
 * suffix and a list of the character types that may use the item. It then moves the item's
 * animation object under the "Item_Animation" child and activates it there. OnDestroy deactivates
 * and detaches any animation objects still parented to the panel, so they are not destroyed along
 * with it.
 */
using UnityEngine;

public class ItemDescription : BaseClass
{
	protected TextMesh m_ItemName;
	protected TextMesh m_ItemDescription;
	protected TextMesh m_ItemUsers;
	protected TextMesh m_ItemPrice;
	protected Transform m_ItemAnimation;

	void Awake()
	{
		m_ItemName = transform.FindChild( "Item_Name" ).GetComponent<TextMesh>();
		m_ItemDescription = transform.FindChild( "Item_Description_Content" ).GetComponent<TextMesh>();
		m_ItemUsers = transform.FindChild( "Item_Users_Content" ).GetComponent<TextMesh>();
		m_ItemPrice = transform.FindChild( "Item_Price" ).GetComponent<TextMesh>();
		m_ItemAnimation = transform.FindChild( "Item_Animation" );
	}

	void OnDestroy()
	{
		// Children are deactivated before detaching, so the shared animation objects stay hidden
		// once they leave the panel.
		for( int i = 0; i < m_ItemAnimation.childCount; i++ )
		{
			m_ItemAnimation.GetChild( i ).gameObject.SetActive( false );
		}

		m_ItemAnimation.DetachChildren();
	}
	
	public void ShowItemData( Item item )
	{
		// Set texts display
		m_ItemName.text = item.Name;
		m_ItemDescription.text = item.Description;
		m_ItemPrice.text = item.Cost + "$";
		
		// The users text is cleared first because the branches below only append to it.
		m_ItemUsers.text = string.Empty;
		
		// Consider the case item is shared by all characters
		if( item.Users == 0 )
		{
			// A Users of 0 is handled before the compatibility checks, because IsCompatible
			// returns false for every type when the mask is empty.
			m_ItemUsers.text += "Tous";
		}
		else
		{
			// Add all consumers character of this item
			if( item.IsCompatible( Core.CharacterType.THIEF ) )
			{
				m_ItemUsers.text += "Flamand Rose";
			}
			
			if( item.IsCompatible( Core.CharacterType.ENGINEER ) )
			{
				// A separator is added only when a name already precedes, so two compatible types
				// produce two names joined by " et " with no leading separator.
				if( m_ItemUsers.text != string.Empty )
				{
					m_ItemUsers.text += " et ";
				}
				
				m_ItemUsers.text += "La Taupe";
			}
			
			if( item.IsCompatible( Core.CharacterType.CAMELEON ) )
			{
				if( m_ItemUsers.text != string.Empty )
				{
					m_ItemUsers.text += " et ";
				}
				
				m_ItemUsers.text += "Sir Camey Leon";
			}
			
			if( item.IsCompatible( Core.CharacterType.CHACKER ) )
			{
				if( m_ItemUsers.text != string.Empty )
				{
					m_ItemUsers.text += " et ";
				}
				
				m_ItemUsers.text += "Chacker";
			}
		}
		
		// Set animation
		item.Anim.transform.parent = m_ItemAnimation;
		// The object now sits centred on Item_Animation at a fixed scale. The previous item's
		// animation is not hidden here; InventoryBuilder deactivates it before it selects a
		// different item.
		item.Anim.transform.localPosition = Vector3.zero;
		item.Anim.transform.localScale = new Vector3( 2.33f, 2.79f, 1.0f );
		item.Anim.SetActive( true );
	}
}
