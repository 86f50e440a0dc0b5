// The level's screens. The preparation, pause and level end screens are laid out in local units of
// a 13 x 7.31 screen (the scripts scale them to the camera's height, x 1.37 for a camera of size 5);
// the preparation screen waits at (0, -100) and the level end screen at (0, 100), where the camera
// goes (or which follows the camera) when they open. The HUD's bars and buttons are in units of a
// tenth of the screen's height, and HUD.UpdateHUD puts them at the camera's edges.
using UnityEngine;

public static partial class Scenes
{
    static void Hud()
    {
        GameObject hud = Kit.Node("HUD");
        HUD script = Kit.Add<HUD>(hud);
        script.m_ButtonMaterialPause = new Material { name = "Button_Pause" };
        script.m_ButtonMaterialPlay = new Material { name = "Button_Play" };
        script.m_ButtonMaterialBuy = new Material { name = "Button_Buy" };

        Transform inventory = Kit.Node("Inventory", hud.transform).transform;
        for (int i = 0; i < 5; i++)
            HudSlot<InGameInventorySlot>(inventory, i, (i - 2) * 1.1f, "Background", "Item", "Highlight");
        Kit.Add<InGameInventory>(inventory.gameObject);
        Transform team = Kit.Node("Team", hud.transform).transform;
        for (int i = 0; i < 3; i++)
            HudSlot<InGameTeamSlot>(team, i, i * 1.1f, "Background", "Item", "Highlight", "Ribbon");
        Kit.Add<InGameTeam>(team.gameObject);

        Transform pauseScreen = Kit.Node("PauseScreen", hud.transform).transform;
        Kit.Text(Kit.Node("Time_Content", pauseScreen, 0f, 1.5f));
        Kit.Sprite(Kit.Node("Diamond", pauseScreen, 0f, 0.3f), 2);
        Kit.Sprite(Kit.Node("Kiss", pauseScreen, 1f, 0.3f), 2);
        Button("Replay_Button", pauseScreen, -3f, -1.5f);
        Button("Buy_Button", pauseScreen, -1f, -1.5f);
        Button("Home_Button", pauseScreen, 1f, -1.5f);
        GameObject sound = Button("Sound_Button", pauseScreen, 3f, -1.5f);
        Kit.Sprite(Kit.Node("Icon", sound.transform), 2);
        Kit.Add<PauseScreenButtonSound>(sound);
        Kit.Add<PauseScreen>(pauseScreen.gameObject);

        GameObject pause = Kit.Node("Pause", hud.transform);
        Kit.Box(pause);
        Kit.Sprite(Kit.Node("Button", Kit.Node("ButtonArea", pause.transform).transform));
        Kit.Sprite(Button("FastForward", hud.transform, 0f, 0f, 1f, 1f));
        Kit.Add<Animator>(Kit.Node("AlertEffect", hud.transform));
        Kit.Text(Kit.Node("Timer", hud.transform));
    }

    // A HUD slot (1 x 1) with its picture parts; an inventory slot also has the disguise timer and
    // the counter.
    static void HudSlot<T>(Transform bar, int index, float x, params string[] parts) where T : Component
    {
        GameObject slot = Kit.Node("Slot" + index, bar, x);
        Kit.Box(slot);
        foreach (string part in parts)
            Kit.Sprite(Kit.Node(part, slot.transform));
        if (typeof(T) == typeof(InGameInventorySlot))
        {
            Kit.Text(Kit.Node("Timer", slot.transform));
            Transform counter = Kit.Node("Counter", slot.transform, 0.35f, -0.35f).transform;
            Kit.Sprite(Kit.Node("CountBackground", counter));
            Kit.Text(Kit.Node("CountContent", counter));
        }
        Kit.Add<T>(slot);
    }

    static GameObject Button(string name, Transform parent, float x, float y, float width = 1.2f, float height = 0.8f)
    {
        GameObject button = Kit.Node(name, parent, x, y);
        Kit.Box(button, width, height);
        return button;
    }

    // The preparation screen: tabs, money and budget on top; the team builder (character shop,
    // description, team) or the inventory builder (item shop, description, inventory) in the middle;
    // Observation and Validate at the bottom corners.
    static void Preparation()
    {
        Transform screen = Kit.Node("PreparationScreen", null, 0f, -100f).transform;
        Kit.Sprite(Button("ValidateButton", screen, 5.6f, -3f, 1.4f, 0.8f));
        Kit.Sprite(Button("ObservationButton", screen, -5.6f, -3f, 1.4f, 0.8f));
        foreach (string tab in new[] { "TeamBuilderButton", "InventoryBuilderButton" })
        {
            GameObject button = Button(tab, screen, tab == "TeamBuilderButton" ? -4.6f : -1.8f, 3f, 2.4f, 0.6f);
            Kit.Text(button, tab == "TeamBuilderButton" ? "Equipe" : "Outils");
            Kit.Sprite(Kit.Node("HeadRibbon", button.transform, 0f, 0.3f));
        }
        Kit.Text(Kit.Node("Money", screen, 5.2f, 3f));
        Kit.Text(Kit.Node("Budget_Text", screen, 3.6f, 3f), "Budget");
        GameObject cash = Kit.Node("Cash Effect", screen, 3.6f, 3f);
        Kit.Text(cash);
        Kit.Add<CashEffect>(cash);

        Transform teamBuilder = Kit.Node("TeamBuilder", screen).transform;
        Kit.Add<CharacterShop>(Shelf("CharacterShop", teamBuilder, 4, 2, 1.6f, false));
        Transform character = Kit.Node("CharacterDescription", teamBuilder, 2.5f, 0f).transform;
        Kit.Text(Kit.Node("Character_Name", character, 0f, 2f));
        Kit.Sprite(Kit.Node("Character_Picture", character, -1.8f, 0.6f));
        Kit.Text(Kit.Node("Character_Description_Content", character, 0.8f, 0.8f));
        Kit.Text(Kit.Node("Character_Other_Content", character, 0.8f, -1f));
        Kit.Add<CharacterDescription>(character.gameObject);
        GameObject team = Shelf("Team", teamBuilder, 3, 3, -1.6f, false);
        Kit.Sprite(Button("Clear_Button", team.transform, -1.4f, -1.6f, 1f, 0.8f));
        Kit.Add<Team>(team);
        Kit.Add<TeamBuilder>(teamBuilder.gameObject);

        Transform inventoryBuilder = Kit.Node("InventoryBuilder", screen).transform;
        Kit.Add<ItemShop>(Shelf("ItemShop", inventoryBuilder, 10, 5, 1.6f, false));
        Transform item = Kit.Node("ItemDescription", inventoryBuilder, 3.2f, 0f).transform;
        Kit.Text(Kit.Node("Item_Name", item, 0f, 2f));
        Kit.Text(Kit.Node("Item_Price", item, 2f, 2f));
        Kit.Text(Kit.Node("Item_Description_Content", item, 0.5f, 0.8f));
        Kit.Text(Kit.Node("Item_Users_Content", item, 0.5f, -0.4f));
        Kit.Node("Item_Animation", item, -1.8f, 0.8f);
        Kit.Add<ItemDescription>(item.gameObject);
        GameObject inventory = Shelf("Inventory", inventoryBuilder, 5, 5, -1.6f, true);
        Kit.Sprite(Button("Clear_Button", inventory.transform, 1.2f, -1.6f, 1f, 0.8f));
        Kit.Add<Inventory>(inventory);
        Kit.Add<InventoryBuilder>(inventoryBuilder.gameObject);

        Kit.Add<PreparationScreen>(screen.gameObject);
    }

    // A shelf of slots from the left edge at height y: ItemsOrigin/Item0..n-1, each a ClickableItem
    // (1.1 x 1.1) with its icon, add and remove buttons, grey foreground and, in the inventory, the
    // counter.
    static GameObject Shelf(string name, Transform parent, int count, int columns, float y, bool counter)
    {
        GameObject shelf = Kit.Node(name, parent);
        Transform origin = Kit.Node("ItemsOrigin", shelf.transform, -5.4f, y).transform;
        for (int i = 0; i < count; i++)
        {
            GameObject slot = Kit.Node("Item" + i, origin, i % columns * 1.3f, -(i / columns) * 1.3f);
            Kit.Box(slot, 1.1f, 1.1f);
            Kit.Sprite(Kit.Node("Item", slot.transform));
            Kit.Sprite(Kit.Node("Add_Button", slot.transform, 0.4f, -0.4f));
            Kit.Sprite(Kit.Node("Remove_Button", slot.transform, 0.4f, -0.4f));
            Kit.Sprite(Kit.Node("Grey_Foreground", slot.transform));
            if (counter)
                Kit.Text(Kit.Node("Counter", slot.transform, -0.4f, -0.4f));
            Kit.Add<ClickableItem>(slot);
        }
        return shelf;
    }

    // The level end screen: the title (win, lose), the dollars, the sums and the four buttons.
    static void LevelEnd()
    {
        Transform screen = Kit.Node("LevelEndScreen", null, 0f, 100f).transform;
        Kit.Sprite(Kit.Node("Win_Or_Lose", screen, 0f, 2.6f), 2);
        GameObject dollars = Kit.Node("Dollars", screen, 0f, 1.6f);
        Kit.Sprite(dollars);
        Kit.Add<Animator>(dollars);
        string[] sums = { "Safe_Content", "Bonus_Content", "Inventory_Content", "Total_Content", "Time_Content" };
        for (int i = 0; i < sums.Length; i++)
            Kit.Text(Kit.Node(sums[i], screen, 1f, 0.8f - 0.6f * i));
        string[] buttons = { "Home_Button", "Buy_Button", "Replay_Button", "Valid_Button" };
        for (int i = 0; i < buttons.Length; i++)
            Kit.Sprite(Button(buttons[i], screen, -3.3f + 2.2f * i, -2.8f, 1.6f, 0.8f));
        Kit.Add<LevelEndScreen>(screen.gameObject);
    }
}
