/*
 * Shows the team in child slots Slot0 and up, Team.nbTeamMaxSize of them, with each member kept as
 * an Item in m_Inventory at its slot's index. UpdateSlots fills or greys the slots,
 * GetClickedCharacter maps a touch to the stored member, and ShowSlots and HideSlots toggle the
 * visuals.
 */
using UnityEngine;

public class InGameTeam : BaseClass
{
    protected InGameTeamSlot[] m_Slots;

    protected Item[] m_Inventory;
    private void Awake()
    {
        m_Slots = new InGameTeamSlot[Team.nbTeamMaxSize];
        m_Inventory = new Item[Team.nbTeamMaxSize];
        for (uint i = 0; i < m_Slots.Length; i++)
        {
            m_Slots[i] = gameObject.transform.FindChild("Slot" + i).GetComponent<InGameTeamSlot>();
        }
    }

    /// <summary>
    /// Only items.Length entries are visited, which must not exceed the slot count.
    /// </summary>
    public void UpdateSlots(Item [] items)
    {
        for (uint i = 0; i < items.Length; i++)
        {
            Item inventoryItem = items[i];
            
            if (inventoryItem != null)
            {
                SetItemInSlot(i, inventoryItem);
            }
            else
            {
                // Empty entries grey the slot and clear the previously stored member from
                // m_Inventory.
                m_Inventory[i] = null;
                InGameTeamSlot slot = m_Slots[i];
                slot.ShowBackground();
                slot.ShowWithGreyStyle();
            }
        }
    }

    /// <summary>
    /// Unlike the inventory, any active slot under the contact is accepted with no compatibility
    /// test, and the first hit ends the search.
    /// </summary>
    public Item GetClickedCharacter(Vector2 contact)
    {
        for (uint i = 0; i < m_Slots.Length; i++)
        {
            InGameTeamSlot slot = m_Slots[i];
            if (slot.gameObject.activeSelf && slot.IsClicked(contact))
            {
                // Null for a slot that was later updated to empty.
                return m_Inventory[i]; 
            }
        }
        return null;
    }

    protected void ClearSlots()
    {
        foreach (InGameTeamSlot slot in m_Slots)
        {
            HideSlot(slot);
        }
    }

    protected void HideSlot(InGameTeamSlot slot)
    {
        slot.Hide();
    }


    
    /// <summary>
    /// The stored member is what GetClickedCharacter returns for this index.
    /// </summary>
    protected void SetItemInSlot(uint slotIndex, Item teamMember)
    {
        m_Inventory[slotIndex] = teamMember;
        InGameTeamSlot slot = m_Slots[slotIndex];
        slot.UpdateSlot(teamMember);
    }

    /// <summary>
    /// Shows only slots whose member is stored, leaving empty ones as UpdateSlots left them.
    /// </summary>
    public void ShowSlots()
    {
        for (int i = 0; i < m_Slots.Length; i++)
        {
            InGameTeamSlot slot = m_Slots[i];
            if (m_Inventory[i] != null)
            {
                slot.Show();
            }
        }
    }

    public void HideSlots()
    {
        foreach (InGameTeamSlot slot in m_Slots)
        {
            slot.Hide();
        }
    }
}
