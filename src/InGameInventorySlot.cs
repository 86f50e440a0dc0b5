/*
 * Renders one inventory cell from child renderers found in Awake: background, item icon, a
 * spinning highlight, a count badge and a timer text. Every slot starts hidden. UpdateSlot fills
 * the icon, highlight, counter and disguise timer from an item, while Show, Hide and the grey
 * style switch the visuals on and off.
 */
using UnityEngine;

public class InGameInventorySlot : BaseClass
{

    protected Renderer m_Background;
    protected Renderer m_ItemIcon;

    protected Renderer m_CounterBackground;
    protected TextMesh m_CounterContent;

    protected TextMesh m_Timer;

    protected Renderer m_Highlight;
    private void Awake()
    {
        
        m_Background = transform.FindChild("Background").renderer;
        m_ItemIcon = transform.FindChild("Item").renderer;
        m_Highlight = transform.FindChild("Highlight").renderer;

        m_Timer = transform.FindChild("Timer").GetComponent<TextMesh>();
        // The counter parts are nested under a Counter child, hence the path lookups.
        m_CounterBackground = transform.FindChild("Counter/CountBackground").renderer;
        m_CounterContent = transform.FindChild("Counter/CountContent").GetComponent<TextMesh>();
        Hide();
    }

    protected void HideCounter()
    {
        m_CounterBackground.enabled = false;
        m_CounterContent.text = string.Empty;
    }


    /// <summary>
    /// Unique items show an infinity sign at font size 35 instead of a number; other items show the
    /// count at size 25.
    /// </summary>
    protected void ShowCounter(Item item , int count)
    {
        m_CounterBackground.enabled = true;
        if (item.IsUnique)
        {
            m_CounterContent.text = "∞";
            m_CounterContent.fontSize = 35;
        }
        else
        {

            m_CounterContent.text = string.Empty + count;
            m_CounterContent.fontSize = 25;
        }
    }
    /// <summary>
    /// Expects a non-null item. The highlight is enabled only for items that are clickable in game
    /// and compatible with the selected character. It turns 25 degrees per second of frame time, so
    /// it spins only while UpdateSlot keeps being called.
    /// </summary>
    public void UpdateSlot(Item  item , int count)
    {
        m_ItemIcon.material = item.Icon;
        
        m_Highlight.enabled = item.IsInGameClickable && item.IsCompatible(Singleton<InteractionManager>.Instance.SelectedCharacter.GetType());
        


        if (m_Highlight.enabled)
        {
            m_Highlight.transform.Rotate(new Vector3(0, 0, 1), 25.0f * Time.deltaTime);
        }
        
        // A count of -1 means no counter is shown.
        if (count == -1)
        {
            HideCounter();
        }
        else
        {
            ShowCounter(item , count);
        }



        // Only disguise items show a timer: the Cameleon's remaining disguise time while it is
        // disguised, and empty text otherwise.
        if (item.Tag == (int)Core.ItemType.DISGUISE)
        {
            Cameleon cameleon = Singleton<GameManager>.Instance.Cameleon;
            if (cameleon && cameleon.IsDisguised())
            {
                m_Timer.text = string.Empty + cameleon.GetDisguiseRemainingTime();
            }
            else
            {
                m_Timer.text = string.Empty ;
            }
        }
        else
        {
            m_Timer.text = string.Empty;
        }

    }

    public void Hide()
    {
        m_Background.enabled = false;
        m_ItemIcon.enabled = false;
        m_Highlight.enabled = false;
        m_CounterBackground.enabled = false;
        m_CounterContent.text = string.Empty;
        m_Timer.text = string.Empty;
    }

    public void Show()
    {
        m_Background.enabled = true;
        m_ItemIcon.enabled = true;
        m_Highlight.enabled = true;
        m_CounterBackground.enabled = true;
    }

    /// <summary>
    /// Reading renderer.material gives this renderer its own material instance, so the half-grey,
    /// half-transparent colour affects only this slot's background.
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
    public void ShowBackground()
    {
        m_Background.enabled = true;
    }
}
