/*
 * Drives a preparation screen with two tabs, a team builder and an inventory builder, and routes
 * each click either to a tab button or to the active builder. StateCurrent shows one builder and
 * hides the other, while the tab labels and head ribbons are recoloured alongside. Setting Money
 * plays a cash effect and refreshes the label. Show and Hide move the camera to this screen and
 * back. Start looks up the children that Initialize uses, so Initialize must run after Start.
 */
using UnityEngine;

public class PreparationScreen : Singleton<PreparationScreen>
{
    protected enum PreparationScreenState
    {
        TEAM_MENU,
        INVENTORY_MENU,
        COUNT
    }

    protected TeamBuilder           m_TeamBuilder;
    protected InventoryBuilder      m_InventoryBuilder;
    protected GameObject            m_TeamBuilderButton;
    protected GameObject            m_InventoryBuilderButton;
    protected GameObject            m_ValidateButton;
    protected GameObject            m_ObservationButton;
    protected uint                  m_Money;
    protected TextMesh              m_MoneyText;
    protected Vector3               m_PreviousCameraPosition;

    /// <summary>
    /// COUNT serves as a starting value, so that the first assignment of TEAM_MENU in Start passes
    /// the change check and actually shows the team builder.
    /// </summary>
    protected PreparationScreenState m_StateCurrent = PreparationScreenState.COUNT;

    void Start()
    {
        m_ValidateButton           = transform.FindChild("ValidateButton").gameObject;
        m_ObservationButton        = transform.FindChild("ObservationButton").gameObject;
        m_TeamBuilderButton        = transform.FindChild("TeamBuilderButton").gameObject;
        m_InventoryBuilderButton   = transform.FindChild("InventoryBuilderButton").gameObject;
        m_TeamBuilder              = transform.FindChild("TeamBuilder").GetComponent<TeamBuilder>();
        m_InventoryBuilder         = transform.FindChild("InventoryBuilder").GetComponent<InventoryBuilder>();
        m_MoneyText                = transform.FindChild("Money").GetComponent<TextMesh>();

        // The starting look matches the team tab: the team button gets a white label and a visible
        // ribbon, and the inventory button gets a black label and a hidden ribbon.
        m_TeamBuilderButton.GetComponent<TextMesh>().color      = Color.white;
        m_InventoryBuilderButton.GetComponent<TextMesh>().color = Color.black;
        m_TeamBuilderButton.transform.FindChild("HeadRibbon").renderer.enabled      = true;
        m_InventoryBuilderButton.transform.FindChild("HeadRibbon").renderer.enabled = false;
        // Validate stays hidden until a click leaves the team non-empty or a backup is restored.
        m_ValidateButton.renderer.enabled = false;

        StateCurrent = PreparationScreenState.TEAM_MENU;
    }

    public void Initialize()
    {
        // Going through the Money property plays the cash effect and updates the text; from an
        // initial 0 it shows -1000.
        Money = 1000;

        m_TeamBuilder.Initialize();
        m_InventoryBuilder.Initialize();
    }

    /// <summary>
    /// Restores a saved team and inventory, then enables the validate button directly.
    /// </summary>
    public void Initialize(Item[] teamBackUp, InventoryItem[] inventoryBackUp)
    {
        Money = 1000;

        m_TeamBuilder.Initialize(teamBackUp);
        m_InventoryBuilder.Initialize(inventoryBackUp);

        m_ValidateButton.renderer.enabled = true;
    }

    public void ManageClick(Vector2 contact)
    {
        // In the team tab, a hit on the inventory tab button switches tabs. Any other click goes
        // to the team builder, and validate visibility then follows whether the team has any
        // member.
        if (StateCurrent == PreparationScreenState.TEAM_MENU) {

            if (m_InventoryBuilderButton.collider2D.OverlapPoint(contact)) {

                // Switching tabs here repeats SwitchToInventoryBuilder step for step; keep both in
                // step if either changes.
                InventoryDisplayed = true;

                StateCurrent = PreparationScreenState.INVENTORY_MENU;

                m_TeamBuilderButton.GetComponent<TextMesh>().color      = Color.black;
                m_InventoryBuilderButton.GetComponent<TextMesh>().color = Color.white;
                m_TeamBuilderButton.transform.FindChild("HeadRibbon").renderer.enabled      = false;
                m_InventoryBuilderButton.transform.FindChild("HeadRibbon").renderer.enabled = true;

            }
            else
            {
                m_TeamBuilder.ManageClick(contact);

                if (m_TeamBuilder.IsEmpty())
                {
                    m_ValidateButton.renderer.enabled = false;
                }
                else
                {
                    m_ValidateButton.renderer.enabled = true;
                }
            }
        }
        else
        {
            // In the inventory tab, only the team tab button is checked. Every other click goes to
            // the inventory builder, and validate visibility is not recomputed here.
            if (m_TeamBuilderButton.collider2D.OverlapPoint(contact)) {

                StateCurrent = PreparationScreenState.TEAM_MENU;

                m_TeamBuilderButton.GetComponent<TextMesh>().color      = Color.white;
                m_InventoryBuilderButton.GetComponent<TextMesh>().color = Color.black;
                m_TeamBuilderButton.transform.FindChild("HeadRibbon").renderer.enabled      = true;
                m_InventoryBuilderButton.transform.FindChild("HeadRibbon").renderer.enabled = false;

            }
            else
            {
                m_InventoryBuilder.ManageClick(contact);
            }   
        }
    }

    public void Show()
    {
        // The camera position is saved before the camera moves, so that Hide can return to it.
        m_PreviousCameraPosition = Camera.main.transform.position;
        Singleton<CameraManager>.Instance.SetPosition(transform.position);
    }

    public void Hide()
    {
        Singleton<CameraManager>.Instance.SetPosition(m_PreviousCameraPosition);
    }

    /// <summary>
    /// Validate counts as clicked only while its renderer is enabled, so a hidden button cannot be
    /// pressed.
    /// </summary>
    public bool IsValidateButtonClicked(Vector2 contact) { return m_ValidateButton.renderer.enabled && m_ValidateButton.collider2D.OverlapPoint(contact); }
    public bool IsObservationButtonClicked(Vector2 contact) { return m_ObservationButton.collider2D.OverlapPoint(contact); }

    public uint Money
    {
        get
        {
            return m_Money;
        }

        set
        {
            GameObject cashEffect = transform.FindChild("Cash Effect").gameObject;
            // Shows the amount spent as m_Money minus value, signed, so that money going up shows
            // a negative amount, e.g. 1000 to 1200 shows -200.
            cashEffect.GetComponent<CashEffect>().ShowAt(transform.Find("Budget_Text").position, (int)m_Money - (int)value);

            m_Money = value;
            // The label shows the amount followed by a dollar sign, e.g. 1000$.
            m_MoneyText.text = m_Money + "$";
        }
    }

    protected PreparationScreenState StateCurrent
    {
        get
        {
            return m_StateCurrent;
        }

        set
        {
            // Assigning the current state again does nothing, so the builders are shown or hidden
            // only on a real change.
            if (m_StateCurrent != value)
            {
                m_StateCurrent = value;

                // This class only ever assigns TEAM_MENU or INVENTORY_MENU, and any state other
                // than TEAM_MENU shows the inventory builder.
                if (m_StateCurrent == PreparationScreenState.TEAM_MENU)
                {
                    m_TeamBuilder.Show();
                    m_InventoryBuilder.Hide();
                }
                else
                {
                    m_TeamBuilder.Hide();
                    m_InventoryBuilder.Show();
                }
            }

        }
    }

    public Item GetItemAt(int index)
    {
        return m_InventoryBuilder.GetItemAt(index);
    }

    public uint GetItemQuantityAt(int index)
    {
        return m_InventoryBuilder.GetItemQuantityAt(index);
    }

    /// <summary>
    /// Indexes the team's three-slot array, so index must be 0 to 2.
    /// </summary>
    public Item GetCharacterAt(int index)
    {
        return m_TeamBuilder.GetItemAt(index);
    }

    /// <summary>
    /// Set to true whenever the inventory tab is entered and never cleared by this class.
    /// </summary>
    public bool InventoryDisplayed { get; set; }

    /// <summary>
    /// Switches to the inventory tab without needing a click position.
    /// </summary>
    public void SwitchToInventoryBuilder()
    {
        InventoryDisplayed = true;

        StateCurrent = PreparationScreenState.INVENTORY_MENU;

        m_TeamBuilderButton.GetComponent<TextMesh>().color = Color.black;
        m_InventoryBuilderButton.GetComponent<TextMesh>().color = Color.white;
        m_TeamBuilderButton.transform.FindChild("HeadRibbon").renderer.enabled = false;
        m_InventoryBuilderButton.transform.FindChild("HeadRibbon").renderer.enabled = true;
    }
}
