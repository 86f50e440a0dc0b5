/*
 * Draws one team member cell: a background, the member icon, and a ribbon plus highlight that
 * together mark the currently selected character. UpdateSlot sets the icon and the marking, while
 * Hide and Show switch the visuals.
 */
using UnityEngine;
using Game.Character;
using TexturePacker_Loader;

public class InGameTeamSlot : BaseClass
{

    protected Renderer m_Background;
    protected Renderer m_ItemIcon;
    
    protected Renderer m_Ribbon;
    protected Renderer m_Highlight;
    private void Awake()
    {

        m_Background = transform.FindChild("Background").renderer;
        m_ItemIcon = transform.FindChild("Item").renderer;
        m_Highlight = transform.FindChild("Highlight").renderer;

        m_Ribbon = transform.FindChild("Ribbon").renderer;
        Hide();
    }

    protected void Highlight()
    {
        m_Ribbon.enabled = true;        
        m_Highlight.enabled = true;
    }
    protected void Unhighlight()
    {
        m_Ribbon.enabled = false;
        m_Highlight.enabled = false;
    }

    /// <summary>
    /// Marks the slot when the item's Tag equals the integer value of the selected character's
    /// GetType() result, and otherwise clears the ribbon and highlight.
    /// </summary>
    public void UpdateSlot(Item item)
    {
        m_ItemIcon.material = item.Icon;

        bool highlight = item.Tag == (int)Singleton<InteractionManager>.Instance.SelectedCharacter.GetType();

        if (highlight)
        {
            Highlight();
        }
        else
        {
            Unhighlight();
        }
        
    }
    /// <summary>
    /// Uses this slot object's own 2D collider as the hit area.
    /// </summary>
    public bool IsClicked(Vector2 contact)
    {
        return collider2D.OverlapPoint(contact);
    }

    public void Hide()
    {
        m_Background.enabled = false;
        m_ItemIcon.enabled = false;
        Unhighlight();
    }

    public void Show()
    {
        m_Background.enabled = true;
        m_ItemIcon.enabled = true;
        Highlight();
    }
    public void ShowBackground()
    {
        m_Background.enabled = true;
    }


    /// <summary>
    /// Applies the same half-grey tint as the inventory slot to this renderer's own material
    /// instance.
    /// </summary>
    public void ShowWithGreyStyle()
    {
        Color updatedColor = m_Background.material.color;
        updatedColor.r = 0.5f;
        updatedColor.g = 0.5f;
        updatedColor.b = 0.5f;
        updatedColor.a = 0.5f;

        m_Background.material.color = updatedColor;
    }
}
