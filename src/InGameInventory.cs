/*
 * Mirrors the inventory into child slot objects named Slot0, Slot1 and so on,
 * Inventory.nbInventoryMaxSize of them. UpdateSlots copies each item into m_Inventory and its slot
 * at the same index, and GetClickedItem maps a touch back to the item stored there. ShowSlots and
 * HideSlots then toggle visibility based on what was last stored.
 */
using UnityEngine;


public class InGameInventory : BaseClass
{
    protected InGameInventorySlot[] m_Slots;

    protected Item[] m_Inventory;
    private void Awake()
    {
        m_Slots = new InGameInventorySlot[Inventory.nbInventoryMaxSize];
        m_Inventory = new Item[Inventory.nbInventoryMaxSize];
        for (uint i = 0; i < Inventory.nbInventoryMaxSize; i++)
        {
            m_Slots[i] = gameObject.transform.FindChild("Slot" + i).GetComponent<InGameInventorySlot>();
        }
    }

    /// <summary>
    /// Walks only items.Length entries, which must not exceed the slot count; slots past the end
    /// keep whatever they showed before.
    /// </summary>
    public void UpdateSlots(InventoryItem[] items)
    {
        for (uint i = 0; i < items.Length; i++)
        {
            InventoryItem inventoryItem = items[i];
            
            if (inventoryItem.m_Item != null)
            {
                SetItemInSlot(i, inventoryItem);
            }
            else
            {
                // Empty entries keep the slot background but grey it out; the stored m_Inventory
                // entry is cleared, so the slot no longer answers clicks with the old item.
                m_Inventory[i] = null;
                InGameInventorySlot slot = m_Slots[i];
                slot.ShowBackground();
                slot.ShowWithGreyStyle();
            }
            
        }
    }
    /// <summary>
    /// Returns the item of the first active slot under the contact that is both clickable in game
    /// and compatible with the selected character's type. A slot that is hit but fails these tests
    /// does not stop the search, and null means nothing usable was hit.
    /// </summary>
    public Item GetClickedItem(Vector2 contact)
    {
        for (uint i = 0; i < m_Slots.Length; i++)
        {
            InGameInventorySlot slot = m_Slots[i];
            if (slot.gameObject.activeSelf && slot.collider2D.OverlapPoint(contact))
            {
                Item item = m_Inventory[i];
                if (item != null && item.IsInGameClickable && item.IsCompatible(Singleton<InteractionManager>.Instance.SelectedCharacter.GetType()))
                {
                    return m_Inventory[i];
                }
            }
        }
        return null;
    }
    protected void ClearSlots()
    {
        foreach (InGameInventorySlot slot in m_Slots)
        {
            HideSlot(slot);
        }
    }

    protected void HideSlot(InGameInventorySlot slot)
    {
        slot.Hide();
    }

    /// <summary>
    /// The stored item is what GetClickedItem later returns for this index; the slot treats a count
    /// of -1 as having no counter.
    /// </summary>
    protected void SetItemInSlot(uint slotIndex, InventoryItem inventoryItem)
    {
        m_Inventory[slotIndex] = inventoryItem.m_Item ;
        InGameInventorySlot slot = m_Slots[slotIndex];
        slot.UpdateSlot(inventoryItem.m_Item , (int) inventoryItem.m_StackCurrent);
    }

    public void ShowSlots()
    {
        // Only slots that hold an item are shown.
        for (int i = 0; i < m_Inventory.Length; i++)
        {
            InGameInventorySlot slot = m_Slots[i];
            if (m_Inventory[i] != null)
            {

                slot.Show();
            }
        }
    }

    /// <summary>
    /// Hides every slot, including filled ones; ShowSlots brings back only those holding an item.
    /// </summary>
    public void HideSlots()
    {
        foreach (InGameInventorySlot slot in m_Slots)
        {
            slot.Hide();
        }
    }
}
