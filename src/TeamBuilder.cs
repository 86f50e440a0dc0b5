/*
 * Lets the player build a team from a character shop. A first click on a shop or team entry
 * selects that character and shows its description. A second click adds the selected shop
 * character or removes the clicked team member, and the clear button empties the team. After each
 * click, UpdateItems refreshes the team's remove buttons and the shop's add buttons for the
 * selected character. Show and Hide move this object between z 0 and -20.
 */
using UnityEngine;

public class TeamBuilder : BaseClass
{
    // Attributes
    protected ClickableItem         m_SelectedItem;
    protected CharacterShop         m_CharacterShop;
    protected CharacterDescription  m_CharacterDescription;
    protected Team                  m_Team;

    // Methods

    void Awake()
    {
        m_CharacterShop         = transform.FindChild("CharacterShop").GetComponent<CharacterShop>();
        m_CharacterDescription  = transform.FindChild("CharacterDescription").GetComponent<CharacterDescription>();
        m_Team                  = transform.FindChild("Team").GetComponent<Team>();
    }

    public void Initialize()
    {
        m_CharacterShop.Initialize();

        // The first shop entry starts out selected, so UpdateItems has a selection from the start.
        m_SelectedItem = m_CharacterShop.GetFirstItem();

        m_CharacterDescription.ShowCharacterData(m_SelectedItem.Item);

        UpdateItems();
    }

    public void Initialize(Item[] teamBackUp)
    {
        m_CharacterShop.Initialize();

        m_SelectedItem = m_CharacterShop.GetFirstItem();

        m_CharacterDescription.ShowCharacterData(m_SelectedItem.Item);

        // Null backup entries are skipped, and AddItem's refusal of duplicates or members beyond
        // three is ignored.
        foreach (Item item in teamBackUp) {
            if (item != null) {
                m_Team.AddItem(item);
            }
        }

        UpdateItems();
    }

    public void ManageClick(Vector2 contact)
    {
        if (m_Team.IsClearButtonClicked(contact))
        {
            ClickableItem clickableItem = m_Team.GetFirstClickableItem();

            // Removing slot 0 shifts the next member into it, so the loop keeps clearing slot 0
            // until it is empty.
            while (clickableItem.Item != null)
            {
                m_Team.RemoveItem(clickableItem);
                clickableItem = m_Team.GetFirstClickableItem();
            }
        }
        else
        {
            // Quand l'utilisateur click sur le CharacterShop
            ClickableItem clickableItem = m_CharacterShop.GetClickedItem(contact);
            // Shop entries are checked first, and the team slots are tried only when no shop entry
            // was hit.
            if (clickableItem)
            {
                // Ajout d'un Character dans l'équipe au second click sur le Character dans le CharacterShop
                if (m_SelectedItem && m_SelectedItem.Item == clickableItem.Item)
                {
                    m_Team.AddItem(m_SelectedItem.Item);
                }
                // Affiche la description du Character que l'utilisateur a sélectionné
                else
                {
                    m_SelectedItem = clickableItem;
                    m_CharacterDescription.ShowCharacterData(m_SelectedItem.Item);
                }
            }
            else
            {
                // Quand l'utilisateur click sur une case de Team
                clickableItem = m_Team.GetClickedItem(contact);
                if (clickableItem)
                {
                    // Supprime d'un Character de l'équipe au second click sur le Character de la Team
                    if (m_SelectedItem && m_SelectedItem.Item == clickableItem.Item)
                    {
                        m_Team.RemoveItem(clickableItem);
                    }
                    // Affiche la description du Character que l'utilisateur a sélectionné dans la Team
                    else
                    {
                        // The selection points at the shop entry for that character, not the team
                        // slot, so a second click compares characters rather than slots.
                        m_SelectedItem = m_CharacterShop.FindClickableItemOfThisType(clickableItem.Item);
                        m_CharacterDescription.ShowCharacterData(m_SelectedItem.Item);
                    }
                }
            }
        }
        // Runs after every click, including those that hit nothing.
        UpdateItems();
    }

    public void Show()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0.0f);
    }

    public void Hide()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -20.0f);
    }


    public Item GetItemAt(int index)
    {
        return m_Team.GetItemAt(index);
    }

    public bool IsEmpty()
    {
        return m_Team.IsEmpty();
    }

    public void UpdateItems()
    {
        m_Team.UpdateRemoveButtons(m_SelectedItem.Item);
        m_CharacterShop.UpdateAddButtons(m_SelectedItem.Item, m_Team);
    }
}
