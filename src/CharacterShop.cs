using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Character panel of the team builder with four slots named Item0 to Item3 under ItemsOrigin,
/// one per playable character.
/// </summary>
public class CharacterShop : BaseClass
{
    public const uint nbCharacterShopSize = 4;

    protected ClickableItem[] m_Items;

    void Awake()
    {
        m_Items = new ClickableItem[nbCharacterShopSize];

        Transform itemsOrigin = transform.FindChild("ItemsOrigin");

        for (uint i = 0; i < nbCharacterShopSize; ++i)
        {
            m_Items[i] = itemsOrigin.FindChild("Item" + i).GetComponentInChildren<ClickableItem>();
        }
    }

    /// <summary>
    /// Fills the slots with the characters the current level allows; the remaining slots are
    /// emptied.
    /// </summary>
    public void Initialize()
    {
        LevelConfig config = Core.Instance.GetLevelConfig(Application.loadedLevelName);

        IList<Item> characters = config.m_CharactersAllowed;

        for (int i = 0; i < nbCharacterShopSize; ++i)
        {
            if (i < characters.Count)
            {
                m_Items[i].Item = characters[i];
            }
            else
            {
                m_Items[i].Item = null;
            }
        }
    }

    public ClickableItem GetFirstItem()
    {
        return m_Items[0];
    }

    // Empty slots are skipped so they cannot be selected.
    public ClickableItem GetClickedItem(Vector2 contact)
    {
        foreach (ClickableItem item in m_Items)
        {
            if (!item.IsEmpty() && item.IsClicked(contact))
            {
                return item;
            }
        }

        return null;
    }

    public ClickableItem FindClickableItemOfThisType(Item item)
    {
        foreach (ClickableItem clickableItem in m_Items)
        {
            if (!clickableItem.IsEmpty() && clickableItem.Item == item)
            {
                return clickableItem;
            }
        }

        return null;
    }

    /// <summary>
    /// 'Add' button on the selected character only if it can still join; characters already in the
    /// team, or all of them once the team is full, are greyed.
    /// </summary>
    public void UpdateAddButtons(Item item, Team team)
    {
        foreach (ClickableItem clickableItem in m_Items)
        {
            if (!clickableItem.IsEmpty())
            {
                if (team.IsFull() || team.Contain(clickableItem.Item))
                {
                    clickableItem.HideButtons();
                    clickableItem.ShowGreyForeground();
                }
                else if (clickableItem.Item == item)
                {
                    clickableItem.ShowAddButton();
                    clickableItem.HideGreyForeground();
                }
                else
                {
                    clickableItem.HideButtons();
                    clickableItem.HideGreyForeground();
                }
            }
            else
            {
                clickableItem.HideButtons();
                clickableItem.ShowGreyForeground();
            }
        }
    }
}
