/*
 * Holds a team of up to three ClickableItem slots, found under ItemsOrigin as Item0 to Item2. The
 * slots are kept packed toward slot 0: adding fills the first empty slot, and removing shifts
 * later members down. Helpers report clicks, membership and fullness, and choose which slots show
 * a remove button.
 */
using UnityEngine;

public class Team : BaseClass
{
    public const uint nbTeamMaxSize = 3;

    protected ClickableItem[] m_Items;
    protected GameObject m_ClearButton;

    // Use this for initialization
    void Awake()
    {
        m_Items = new ClickableItem[nbTeamMaxSize];

        Transform itemsOrigin = transform.FindChild("ItemsOrigin");

        for (uint i = 0; i < Team.nbTeamMaxSize; ++i)
        {
            m_Items[i] = itemsOrigin.FindChild("Item" + i).GetComponentInChildren<ClickableItem>();
        }

        m_ClearButton = transform.FindChild("Clear_Button").gameObject;
    }

    public bool IsEmpty()
    {
        // Relies on members being packed from slot 0, so an empty first slot means no members.
        return (m_Items[0].IsEmpty());
    }

    public bool IsFull()
    {
        bool isFull = true;
        foreach (ClickableItem item in m_Items)
        {
            // Every slot must hold an item for the team to count as full.
            isFull = isFull & !item.IsEmpty();
        }
        return isFull;
    }

    public bool AddItem(Item item)
    {
        foreach (ClickableItem clickableItem in m_Items)
        {
            // Scans in order: the first empty slot takes the item, but meeting the same item
            // before that rejects it as a duplicate, and a full team returns false.
            if (clickableItem.IsEmpty()) {

               clickableItem.Item = item;
               return true;
            }
            else if (clickableItem.Item == item)
            {
                return false;
            }
        }

        return false;
    }

    public bool RemoveItem(ClickableItem clickableItem)
    {
        // Clearing the slot first lets the shift loop find it as the gap.
        clickableItem.Item = null;

        // One forward pass closes the gap; removing A from [A,B,C] gives [B,null,C] and then
        // [B,C,null].
        for (uint i = 0; i < nbTeamMaxSize - 1; ++i)
        {
            if (m_Items[i].Item == null)
            {
                m_Items[i].Item = m_Items[i + 1].Item;
                m_Items[i].StackCurrent = m_Items[i + 1].StackCurrent;
                m_Items[i + 1].Item = null;
                m_Items[i + 1].StackCurrent = 0;
            }
        }

        return true;
    }

    public void UpdateRemoveButtons(Item item)
    {
        foreach (ClickableItem clickableItem in m_Items)
        {
            // Only slots holding the given item show a remove button, and every other slot hides
            // its buttons.
            if (!clickableItem.IsEmpty() && clickableItem.Item == item)
            {
                clickableItem.ShowRemoveButton();
            }
            else
            {
                clickableItem.HideButtons();
            }
        }
    }

    public ClickableItem GetClickedItem(Vector2 contact)
    {
        foreach (ClickableItem item in m_Items)
        {
            // Empty slots are skipped even when the contact lies on them.
            if (!item.IsEmpty() && item.IsClicked(contact))
            {
                return item;
            }
        }

        return null;
    }

    public Item GetItemAt(int index)
    {
        return m_Items[index].Item;
    }

    public ClickableItem GetFirstClickableItem()
    {
        return m_Items[0];
    }

    public bool Contain(Item item)
    {
        foreach (ClickableItem clickableItem in m_Items)
        {
            if (!clickableItem.IsEmpty() && item == clickableItem.Item)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsClearButtonClicked(Vector2 contact) { return m_ClearButton.collider2D.OverlapPoint(contact); }
}
