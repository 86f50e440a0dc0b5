/*
 * Plays the level jobs with Game's text commands ("tap" on a path or on screen pixels, "slide",
 * "pinch", "wait"). Heist starts a level; for Level_1 it first taps through the cinematic and
 * dialog. Prepare then opens the preparation screen with the pause button, buys the team and the
 * tools with Pick, and validates twice. The tests read the results back through GameObject.Find
 * paths, the PreparationScreen singleton, GameManager and the camera. Pick depends on a shop
 * opening with slot 0 selected.
 */
using UnityEngine;
using Xunit;

// The level jobs J11-J18 and J29-J32, played through the host and the level scene with taps, as a
// player would. Arcade: every character (Thief, Engineer, Cameleon, Chacker) and tool, budget 1000;
// Level_1: the Thief, the hook (20) and the pliers (40), budget 60, after its cinematic and dialog.
public class LevelTests
{
    /// <summary>
    /// GameObject.Find returns null for a missing path, so a wrong path ends in a
    /// NullReferenceException here.
    /// </summary>
    static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<TextMesh>().text;
    }

    /// <summary>
    /// The singleton is read on every use, so the property follows the scene that is loaded after a
    /// restart or a replay.
    /// </summary>
    static PreparationScreen Screen { get { return Singleton<PreparationScreen>.Instance; } }

    // Taps shop slots as a player adds them: a first tap selects a slot (the first one starts
    // selected), a tap on the selected slot adds it.
    static void Pick(string shelf, params int[] slots)
    {
        // Trace for slots 1, 1, 0, 2, 3: the first 1 needs two taps (select, then add), the second
        // 1 needs one tap, and 0, 2 and 3 need two taps each.
        int selected = 0;
        foreach (int slot in slots)
        {
            if (slot != selected)
                Game.Do("tap " + shelf + "/ItemsOrigin/Item" + slot);
            Game.Do("tap " + shelf + "/ItemsOrigin/Item" + slot);
            selected = slot;
        }
    }

    // A fresh level, scouting passed, the team and the tools bought, Validate twice.
    internal static void Heist(string level, int[] characters, params int[] tools)
    {
        Game.Start(level);
        // Four taps at the screen's middle: two page through the cinematic and two close the
        // dialog, as J11 walks through.
        if (level == "Level_1")
            Game.Do("tap 640 360", "tap 640 360", "tap 640 360", "tap 640 360");
        Prepare(characters, tools);
    }

    // The heist opens on the selected character, at the level's left end; the view slides back to
    // the level's middle (x = 0), as a player looks for the objects right of the team.
    internal static void LookAtTheMiddle()
    {
        // The finger moves 360 pixels left, so the view moves right.
        Game.Do("slide 820 360 460 360");
    }

    static void Prepare(int[] characters, params int[] tools)
    {
        // Before the heist, the pause button opens the preparation screen (J12).
        Game.Do("tap HUD/Pause");
        Pick("CharacterShop", characters);
        // The first Validate leaves the team tab for the tools; the second starts the heist.
        Game.Do("tap PreparationScreen/ValidateButton");
        Pick("ItemShop", tools);
        Game.Do("tap PreparationScreen/ValidateButton");
    }

    static void OpenSafe()
    {
        // The first tap sends the selected character to the safe. After 2 s its action icon is
        // tapped, and the 3 s wait lets the action end on the level end screen.
        Game.Do("tap Safe/Safer", "wait 2", "tap Safe/ActionIcon/Icon", "wait 3");
    }

    [Fact]
    public void J11_ScoutingPagesTheTutorialThenSlidesAndZoomsInsideTheBounds()
    {
        Game.Start("Level_1");
        Assert.NotNull(GameObject.Find("Cinematic/Page0"));
        Game.Do("tap 640 360", "tap 640 360");
        Assert.Null(GameObject.Find("Cinematic"));
        Assert.Equal("Touche la loupe pour preparer le casse.", Text("Dialog/Text/Text3"));
        Game.Do("tap 640 360");
        Assert.Equal("Le coffre est la !", Text("Dialog/Text/Text3"));
        // The last sentence shows the safe; the view slid away stays where it is once the dialog
        // closes.
        Game.Do("wait 2", "slide 1200 360 100 360");
        float x = Camera.main.transform.position.x;
        Game.Do("tap 640 360", "wait 2");
        Assert.Null(GameObject.Find("Dialog"));
        // The third argument is the number of decimals compared, as in the other camera asserts.
        Assert.Equal(x, Camera.main.transform.position.x, 3);

        // The pinch ends at the zoom's floor of 2.5, and three slides push the view against the
        // right bound. Worked: the half width is 2.5 × 16/9 ≈ 4.444, so x = 25 − 4.444 ≈ 20.556.
        Game.Do("pinch 10", "slide 1200 360 100 360", "slide 1200 360 100 360", "slide 1200 360 100 360");

        Assert.Equal(2.5f, Camera.main.orthographicSize);
        Assert.Equal(25f - 2.5f * 16f / 9f, Camera.main.transform.position.x, 3);
        Assert.True(GameManager.Instance.IsInObservationMode());
    }

    [Fact]
    public void J12_BuyOpensThePreparationScreenItsTabsSwitchAndObservationClosesIt()
    {
        Game.Start("Level_Arcade");
        Transform team = GameObject.Find("PreparationScreen/TeamBuilder").transform;
        Transform tools = GameObject.Find("PreparationScreen/InventoryBuilder").transform;

        Game.Do("pinch 2");
        float zoom = Camera.main.orthographicSize;
        // Opening the preparation screen moves the camera down to y = -100.
        Game.Do("tap HUD/Pause");
        Assert.Equal(-100f, Camera.main.transform.position.y);
        Game.Do("tap PreparationScreen/InventoryBuilderButton");
        // The tab in front sits at z = 0 and the other at z = -20.
        Assert.Equal(0f, tools.localPosition.z);
        Assert.Equal(-20f, team.localPosition.z);
        Game.Do("tap PreparationScreen/TeamBuilderButton");
        Assert.Equal(0f, team.localPosition.z);
        Game.Do("tap PreparationScreen/ObservationButton");

        Assert.Equal(0f, Camera.main.transform.position.y);
        // Observation brings the camera back to the level with the zoom it had before the
        // preparation screen opened.
        Assert.Equal(zoom, Camera.main.orthographicSize, 3);
        Assert.NotNull(GameObject.Find("Reperage"));
        Assert.True(GameManager.Instance.IsInObservationMode());
    }

    [Fact]
    public void J13_TeamTakesThreeDifferentCharactersAtMostAndRemovesAndClears()
    {
        Game.Start("Level_Arcade");
        Game.Do("tap HUD/Pause");

        // In the trace given at Pick, the repeated 1 adds nothing and slot 3 is refused as a
        // fourth member, yet it stays selected and its name shows. The team keeps its pick order.
        Pick("CharacterShop", 1, 1, 0, 2, 3);
        Assert.Equal("Chacker", Text("PreparationScreen/TeamBuilder/CharacterDescription/Character_Name"));
        Assert.Equal(new[] { "La Taupe", "Flamand Rose", "Sir Camey Leon" },
            new[] { Screen.GetCharacterAt(0).Name, Screen.GetCharacterAt(1).Name, Screen.GetCharacterAt(2).Name });
        // Two taps select and then remove the first member; the others move down one place.
        Game.Do("tap Team/ItemsOrigin/Item0", "tap Team/ItemsOrigin/Item0");
        Assert.Equal("Flamand Rose", Screen.GetCharacterAt(0).Name);
        Assert.Null(Screen.GetCharacterAt(2));
        Game.Do("tap Team/Clear_Button");

        Assert.Null(Screen.GetCharacterAt(0));
        // With an empty team, the Validate button is not drawn.
        Assert.False(GameObject.Find("PreparationScreen/ValidateButton").renderer.enabled);
    }

    [Fact]
    public void J14_ShopSellsWithinTheBudgetAndTakesBackWithARefund()
    {
        Game.Start("Level_Arcade");
        Game.Do("tap HUD/Pause", "tap PreparationScreen/InventoryBuilderButton");

        // Slot 0 starts selected, so each of the six taps on it adds one hook, and the sixth is
        // refused at five. The tools follow in pick order, and 260 of the 1000 are left.
        Pick("ItemShop", 0, 0, 0, 0, 0, 0, 1, 1, 8);
        Assert.Equal(5u, Screen.GetItemQuantityAt(0));
        Assert.Equal(new[] { "PINCES", "HELICOPTERE" }, new[] { Screen.GetItemAt(1).Name, Screen.GetItemAt(2).Name });
        Assert.Null(Screen.GetItemAt(3));
        Assert.Equal(260u, Screen.Money);
        // With 260 left, slot 4 of the shop is drawn with its grey foreground.
        Assert.True(GameObject.Find("PreparationScreen/InventoryBuilder/ItemShop/ItemsOrigin/Item4/Grey_Foreground").renderer.enabled);
        Game.Do("tap Inventory/ItemsOrigin/Item0", "tap Inventory/ItemsOrigin/Item0");
        Assert.Equal(4u, Screen.GetItemQuantityAt(0));
        // Taking one hook back shows the 20 of a hook in the cash effect.
        Assert.Equal("-20$", Text("PreparationScreen/Cash Effect"));
        Game.Do("tap Inventory/Clear_Button");

        // Clearing the inventory brings the money back to the full budget.
        Assert.Equal(1000u, Screen.Money);
        Assert.Null(Screen.GetItemAt(0));
    }

    [Fact]
    public void J15_ValidateTwiceStartsTheHeistWithTheChosenTeamAndTools()
    {
        Heist("Level_Arcade", new[] { 0, 1 }, 0, 1);

        Assert.True(GameManager.Instance.IsRunning());
        // The view is on the Thief (x -7), held inside the scene's left bound at -15.
        Assert.Equal(-15f + 5f * 16f / 9f, Camera.main.transform.position.x, 3);
        Assert.False(GameObject.Find("Thief/ThiefSprite").GetComponent<Thief>().IsHidden());
        Assert.False(GameObject.Find("Engineer/EngineerSprite").GetComponent<Engineer>().IsHidden());
        Assert.Null(GameObject.Find("Cameleon"));
        // HUD slots hold the tools and the team in the order they were bought.
        Assert.Equal("Tool_Lock_Picking_Hook", GameObject.Find("HUD/Inventory/Slot0/Item").renderer.sharedMaterial.name);
        Assert.Equal("Tool_Cutting_Pliers", GameObject.Find("HUD/Inventory/Slot1/Item").renderer.sharedMaterial.name);
        Assert.Equal("Menu_Engineer", GameObject.Find("HUD/Team/Slot1/Item").renderer.sharedMaterial.name);
    }

    [Fact]
    public void J16_ATapSelectsACharacterOrItsPortraitAndTheSelectedOneWalksToATap()
    {
        Heist("Level_Arcade", new[] { 0, 1 });

        Game.Do("tap Engineer");
        Assert.IsType<Engineer>(InteractionManager.Instance.SelectedCharacter);
        // A tap on the Thief's portrait selects him again, so only he walks to the safe.
        Game.Do("tap HUD/Team/Slot0");
        Assert.IsType<Thief>(InteractionManager.Instance.SelectedCharacter);
        Game.Do("tap Safe/Safer", "wait 3");

        Assert.InRange(GameObject.Find("Thief").transform.position.x, -1f, 1f);
        // The Engineer was not selected when the tap was made, so he stays at his start.
        Assert.Equal(-6f, GameObject.Find("Engineer").transform.position.x);
    }

    // A tap elsewhere while the Thief walks to the safe for its action cancels the action: he walks
    // there and waits for orders.
    [Fact]
    public void J16_ATapWhileWalkingToAnActionSendsTheCharacterThereInstead()
    {
        Heist("Level_1", new[] { 0 });
        LookAtTheMiddle();
        // The Thief first walks close to the safe, so that the action icon can be tapped.
        OpponentTests.TapGround(-1.1f);
        Game.Do("wait 3");

        // Quickly spaces the two taps 0.1 s apart, so the second lands while the Thief is still
        // walking to his action.
        Game.Quickly("tap Safe/ActionIcon/Icon", "tap 200 200");
        Game.Do("wait 3");

        Assert.True(GameObject.Find("Thief/ThiefSprite").GetComponent<CharacterControl>().IsWaitingForOrder());
        Assert.True(GameObject.Find("Thief").transform.position.x < -3f);
    }

    // A pause stops the clock in fast forward too; resuming turns fast forward on again, and its
    // button still toggles it.
    [Fact]
    public void J17_FastForwardRunsTheClockAHundredTimesFasterUntilTappedAgainAndAPauseStopsIt()
    {
        Heist("Level_Arcade", new[] { 0 });

        Game.Do("tap HUD/FastForward");
        Assert.Equal(100f, Time.timeScale);
        Game.Do("tap HUD/FastForward");
        Assert.Equal(1f, Time.timeScale);
        Game.Do("tap HUD/FastForward", "tap HUD/Pause");
        Assert.Equal(0f, Time.timeScale);
        Game.Do("tap HUD/Pause");
        // A timeScale of 100 here shows that fast forward comes back on after the pause.
        Assert.Equal(100f, Time.timeScale);
        Game.Do("tap HUD/FastForward");

        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void J18_PauseStopsTheGameAndItsButtonsResumeReplayReopenTheShopAndGoHome()
    {
        Heist("Level_Arcade", new[] { 0, 1 }, 0);

        Game.Do("tap HUD/Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("HUD/PauseScreen"));
        // No kiss in this level: its first, empty picture shows.
        Material[] kiss = GameObject.Find("HUD/PauseScreen/Kiss").renderer.materials;
        // A first material fully opaque and a second fully transparent is the empty picture.
        Assert.Equal(new[] { 1f, 0f }, new[] { kiss[0].color.a, kiss[1].color.a });
        Game.Do("tap HUD/PauseScreen/Sound_Button", "tap HUD/Pause");
        Assert.Equal(1f, Time.timeScale);
        // The sound toggle set while paused holds once the game resumes: the music volume is 0.
        Assert.Equal(0f, GameObject.Find("SoundManager/Music").audio.volume);
        // Replay restarts the heist with the same team and tools, as the next three asserts show.
        Game.Do("tap HUD/Pause", "tap HUD/PauseScreen/Replay_Button");
        Assert.True(GameManager.Instance.IsRunning());
        Assert.False(GameObject.Find("Engineer/EngineerSprite").GetComponent<Engineer>().IsHidden());
        Assert.Equal("Tool_Lock_Picking_Hook", GameObject.Find("HUD/Inventory/Slot0/Item").renderer.sharedMaterial.name);
        Game.Do("tap HUD/Pause", "tap HUD/PauseScreen/Buy_Button", "tap HUD/Pause");
        Assert.Equal("La Taupe", Screen.GetCharacterAt(1).Name);
        // 1000 minus the 20 for the one hook bought: 980.
        Assert.Equal(980u, Screen.Money);
        // Observation, then Pause back to the screen, and two Validates start the heist again
        // before Home.
        Game.Do("tap PreparationScreen/ObservationButton", "tap HUD/Pause", "tap PreparationScreen/ValidateButton",
            "tap PreparationScreen/ValidateButton", "tap HUD/Pause", "tap HUD/PauseScreen/Home_Button");

        Assert.Equal("Main Menu", Application.loadedLevelName);
    }

    [Fact]
    public void J29_TheOpenedSafeShowsTheSumsAndDollarsAndValidLoadsTheNextLevel()
    {
        Heist("Level_1", new[] { 0 }, 0);

        OpenSafe();
        Assert.Equal("+ 50 $", Text("LevelEndScreen/Safe_Content"));
        Assert.Equal("- 20 $", Text("LevelEndScreen/Inventory_Content"));
        // Worked: the 50 from the safe minus the 20 hook gives 30, which lights the first dollar
        // but not the second.
        Assert.Equal("30 $", Text("LevelEndScreen/Total_Content"));
        Animator dollars = GameObject.Find("LevelEndScreen/Dollars").GetComponent<Animator>();
        Assert.True(dollars.GetBool("Highlight_Dollar1"));
        Assert.False(dollars.GetBool("Highlight_Dollar2"));
        Game.Do("tap LevelEndScreen/Valid_Button");

        Assert.Equal("Level_2", Application.loadedLevelName);
    }

    [Fact]
    public void J30_AWonLevelIsSavedAndReadBackAndAnArcadeWinEntersTheTopFive()
    {
        Heist("Level_1", new[] { 0 }, 0);
        OpenSafe();

        // Restart keeps the save folder, so Level_1's money, time and the unlocked Level_2 are
        // read from the file.
        Game.Restart("Level_Arcade");
        StoryLevelStats saved = Core.Instance.GetStoryLevelStats("Level_1");
        Assert.Equal(30, saved.Money);
        Assert.InRange(saved.Time, 1f, 10f);
        Assert.False(Core.Instance.GetStoryLevelStats("Level_2").Lock);
        // The arcade level has no cinematic, so Prepare is called directly; with no tools bought,
        // the 50 from the safe all counts.
        Prepare(new[] { 0 });
        OpenSafe();

        Assert.Equal(50, Core.Instance.GetArcadeLevelStats()[0].Money);
        Assert.NotEqual(string.Empty, Text("LevelEndScreen/Time_Content"));
    }

    [Fact]
    public void J31_AfterLevel10TheEndCinematicPagesOnTapsThenOpensTheMenu()
    {
        Heist("Level_10", new[] { 0 });
        OpenSafe();
        Game.Do("tap LevelEndScreen/Valid_Button");

        Assert.Equal("Cinematique_End", Application.loadedLevelName);
        // The -4.5 is compared to three decimals.
        Assert.Equal(-4.5f, GameObject.Find("Cinematic/Indication").transform.position.y, 3);
        // Two taps page to Page2, and the third opens the menu.
        Game.Do("tap 640 360", "tap 640 360");
        Assert.NotNull(GameObject.Find("Cinematic/Page2"));
        Game.Do("tap 640 360");

        Assert.Equal("Main Menu", Application.loadedLevelName);
    }

    [Fact]
    public void J32_SoundsFollowTheMenuToggleFastForwardPauseAndTheWin()
    {
        Game.Start("Main Menu");
        Game.Do("tap Menus/MenuMain/Button_Sound", "tap Menus/MenuMain/Button_Arcade", "wait 1");
        AudioSource music = GameObject.Find("SoundManager/Music").audio;
        // SoundManager.IsMusicOn is static, so the sound switched off in the menu still holds in
        // the arcade level.
        Assert.Equal(0f, music.volume);
        Prepare(new[] { 0 });
        Game.Do("tap HUD/FastForward");
        // Fast forward raises the pitch of the win sound to 100, the same as the time scale.
        Assert.Equal(100f, GameObject.Find("SoundManager/Sound_Win").audio.pitch);

        Game.Do("tap HUD/Pause");
        Assert.False(music.isPlaying);
        Game.Do("tap HUD/Pause");
        Assert.True(music.isPlaying);
        // After the pause, the music plays again, still at fast forward pitch.
        Assert.Equal(100f, music.pitch);
        // Fast forward goes off before OpenSafe, so its waits run at normal speed.
        Game.Do("tap HUD/FastForward");
        OpenSafe();

        Assert.True(GameObject.Find("SoundManager/Sound_Win").audio.isPlaying);
    }
}
