/*
 * Plays Level_10's doors, windows and walls through scripted taps and checks what each tool or
 * character leaves behind. Each test starts a heist with a team and bought tools and moves the
 * view when the target is off screen. Use then walks a character to the object: it taps the
 * object, waits for the walk, taps the action icon and waits for the action. The asserts read door
 * flags and colliders, inventory counters, the game log and the sound manager's clips. Closed
 * doors stop walks, so the order of the Use calls follows the level outward from the team.
 */
using UnityEngine;
using Xunit;

// Level_10's doors, windows and walls (J19, J20), played through the host with taps, as a player
// would. Characters: 0 Thief, 1 Engineer, 2 Cameleon, 3 Chacker; tools: 0 hook, 1 pliers, 3 drill,
// 5 dynamite, 9 cat paws. Right of the safe: the simple door (x 2.5), the electrical box (6), the
// remote door (7.5), the optical door (11); left of the team: the window (-9), the breakable wall
// (-12), the plain wall (-14.3).
public class DoorTests
{
    const string Explosion = "Alarm triggered by the sound of an explosion";

    static T Script<T>(string path) where T : Component
    {
        return GameObject.Find(path).GetComponent<T>();
    }

    static float X(string character)
    {
        return GameObject.Find(character).transform.position.x;
    }

    static bool Playing(string sound)
    {
        return GameObject.Find("SoundManager/" + sound).audio.isPlaying;
    }

    static string Counter(int slot)
    {
        // Slot here is the HUD inventory position, filled in buying order: with tools 0, 3 and 5,
        // the dynamite sits in slot 2.
        return GameObject.Find("HUD/Inventory/Slot" + slot + "/Counter/CountContent").GetComponent<TextMesh>().text;
    }

    // The selected character walks to the object, then its action icon is tapped.
    static void Use(string holder, string target, string walk, string action)
    {
        // Walk and action are wait lengths in seconds. An action wait of "0" lets a test check a
        // sound while the action is still running.
        Game.Do("tap " + holder + "/" + target, "wait " + walk, "tap " + holder + "/ActionIcon/Icon", "wait " + action);
    }

    // The camera slides to the left part of the level (the window and the walls).
    static void LookLeft()
    {
        Game.Do("slide 300 360 1000 360");
    }

    [Fact]
    public void J19_TheThiefPicksTheSimpleDoorWithTheHookThatIsUsedUp()
    {
        LevelTests.Heist("Level_10", new[] { 0 }, 0);
        LevelTests.LookAtTheMiddle();
        Door_Simple door = Script<Door_Simple>("DoorSimple/Door_Simple");
        Assert.Equal("1", Counter(0));

        // From the start, the Thief needs about 3.2 s to reach the simple door at x 2.5.
        Use("DoorSimple", "Door_Simple", "3.2", "0.8");
        Assert.True(door.IsOpen);
        Assert.False(door.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("0", Counter(0));
        Assert.Contains("Opening Simple Door", Game.Log);
        // He walks on through the picked door to the box at x 6, and the door shuts behind him
        // without raising the alarm.
        Game.Do("tap ElectricalBox/Box", "wait 1.5");

        Assert.InRange(X("Thief"), 5.5f, 6.5f);
        Assert.False(door.IsOpen);
        Assert.False(GameManager.Instance.AlarmTriggered());
    }

    [Fact]
    public void J19_TheEngineerBlowsTheSimpleDoorWithDynamiteAndTheAlarmStarts()
    {
        LevelTests.Heist("Level_10", new[] { 1 }, 5);
        LevelTests.LookAtTheMiddle();
        Door_Simple door = Script<Door_Simple>("DoorSimple/Door_Simple");

        Use("DoorSimple", "Door_Simple", "2.9", "1");
        Assert.Contains(Explosion, Game.Log);
        Assert.True(GameManager.Instance.AlarmTriggered());
        // The blown door is gone rather than open: its sprite is off, its light is removed, it no
        // longer hides anything, and the dynamite counter is 0.
        Assert.False(door.renderer.enabled);
        Assert.Null(GameObject.Find("DoorSimple/Door_Light"));
        Assert.Equal("0", Counter(0));
        Assert.False(door.IsOpaque());
        Game.Do("tap ElectricalBox/Box", "wait 1.5");
        Assert.InRange(X("Engineer"), 5.5f, 6.5f);
        // The blown door is gone for good: walking back through it neither opens nor closes it.
        Game.Do("tap Safe/Safer", "wait 2.5");

        // Ending left of x 1.5 means he has crossed the door's place again, and no closing sound
        // has played.
        Assert.True(X("Engineer") < 1.5f);
        Assert.False(Playing("Sound_Door_Closing"));
        Assert.False(door.IsOpaque());
    }

    [Fact]
    public void J19_TheBlownRemoteDoorHidesNothing()
    {
        // Two dynamites are bought: one for the simple door on the way, one for the remote door.
        LevelTests.Heist("Level_10", new[] { 1 }, 5, 5);
        LevelTests.LookAtTheMiddle();
        Door_Remote door = Script<Door_Remote>("DoorRemote/Door_Remote");
        Use("DoorSimple", "Door_Simple", "2.9", "1");

        Use("DoorRemote", "Door_Remote", "2", "1");

        // Blowing the remote door leaves it open and not opaque, although the box was never cut.
        Assert.True(door.IsOpen);
        Assert.False(door.IsOpaque());
    }

    [Fact]
    public void J19_TheCutElectricalBoxUnlocksTheRemoteDoorThatOpensForTheThiefAndClosesBehindHim()
    {
        LevelTests.Heist("Level_10", new[] { 0 }, 0, 1);
        LevelTests.LookAtTheMiddle();
        Door_Remote door = Script<Door_Remote>("DoorRemote/Door_Remote");
        Use("DoorSimple", "Door_Simple", "3.2", "0.8");
        // The remote door at x 7.5 stops the Thief at about x 6.85, next to the box at x 6.
        Game.Do("tap DoorRemote/Door_Remote", "wait 2");
        Assert.InRange(X("Thief"), 6.8f, 6.9f);
        Assert.True(door.IsActive);
        Assert.False(door.IsOpen);

        // From where he stands, he can use the box without another walk; cutting it both unlocks
        // and opens the remote door.
        Game.Do("tap ElectricalBox/ActionIcon/Icon", "wait 1");
        Assert.False(door.IsActive);
        Assert.True(door.IsOpen);
        Assert.False(door.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("Door_Light_Open", GameObject.Find("DoorRemote/Door_Light").renderer.sharedMaterial.name);
        Game.Do("tap DoorOptical/Door_Optical", "wait 1.5");

        // The locked optical door at x 11 stops him at about x 10.35, and behind him the remote
        // door has shut and is solid again.
        Assert.InRange(X("Thief"), 10.3f, 10.4f);
        Assert.False(door.IsOpen);
        Assert.True(door.GetComponent<BoxCollider2D>().enabled);
    }

    // The Cameleon follows the Thief, who opens the way and looks at the locked optical door first;
    // she scans it open, walks through, and it closes behind her.
    [Fact]
    public void J19_TheCameleonScansTheOpticalDoorOpenAndItClosesBehindHer()
    {
        LevelTests.Heist("Level_10", new[] { 0, 2 }, 0, 1);
        LevelTests.LookAtTheMiddle();
        DoorOptical door = Script<DoorOptical>("DoorOptical/Door_Optical");
        // Both characters are sent toward the simple door before the Thief is reselected, which is
        // why the next walks need only 1.2 s and 1.5 s.
        Game.Do("tap DoorSimple/Door_Simple", "tap HUD/Team/Slot1", "tap DoorSimple/Door_Simple", "tap HUD/Team/Slot0");
        Use("DoorSimple", "Door_Simple", "1.2", "0.8");
        Use("ElectricalBox", "Box", "1.5", "1");
        Game.Do("slide 1000 360 300 360", "tap DoorOptical/Door_Optical", "wait 1.5");
        Assert.InRange(X("Thief"), 10.3f, 10.4f);
        Assert.Null(GameObject.Find("DoorOptical/ActionIcon"));
        // The Thief is sent back toward the remote door before the Cameleon is selected to scan.
        Game.Do("tap DoorRemote/Door_Light", "wait 1", "tap HUD/Team/Slot1");

        Use("DoorOptical", "Door_Optical", "3.2", "1.3");
        Assert.True(door.IsOpen);
        Assert.False(door.IsActive());
        // Scanning deactivates the door and puts out its left light.
        Assert.False(GameObject.Find("DoorOptical/Door_Light_Left").renderer.enabled);
        // A tap near the screen's right edge walks her through. Past x 13 she is beyond the door,
        // which has closed without an alarm.
        Game.Do("tap 1200 200", "wait 1");

        Assert.True(X("Cameleon") > 13f);
        Assert.False(door.IsOpen);
        Assert.True(door.GetComponent<BoxCollider2D>().enabled);
        Assert.False(GameManager.Instance.AlarmTriggered());
    }

    // The Thief opens the way; the Engineer blows the optical door, walks through it and back.
    [Fact]
    public void J19_TheBlownOpticalDoorNeitherClosesAgainNorHidesAnything()
    {
        LevelTests.Heist("Level_10", new[] { 0, 1 }, 0, 1, 5);
        LevelTests.LookAtTheMiddle();
        DoorOptical door = Script<DoorOptical>("DoorOptical/Door_Optical");
        Game.Do("tap DoorSimple/Door_Simple", "tap HUD/Team/Slot1", "tap DoorSimple/Door_Simple", "tap HUD/Team/Slot0");
        Use("DoorSimple", "Door_Simple", "1.2", "0.8");
        Use("ElectricalBox", "Box", "1.5", "1");
        Game.Do("tap HUD/Team/Slot1", "slide 1000 360 300 360");

        Use("DoorOptical", "Door_Optical", "3", "1");
        Assert.Contains(Explosion, Game.Log);
        Assert.False(door.IsOpaque());
        // The Engineer walks right through the blown door and then back left: the door makes no
        // closing sound and stays transparent.
        Game.Do("tap 1200 200", "wait 1.5", "tap 500 200", "wait 2");

        Assert.True(X("Engineer") < 10f);
        Assert.False(Playing("Sound_Door_Closing"));
        Assert.False(door.IsOpaque());
    }

    [Fact]
    public void J20_TheThiefPicksTheWindowAndClimbsThrough()
    {
        LevelTests.Heist("Level_10", new[] { 0 }, 0);
        Window window = Script<Window>("Window/Window");
        // LookAtTheMiddle is not called here: LookLeft alone brings the window on screen, and the
        // Thief's walk to it takes only 0.5 s.
        LookLeft();

        Use("Window", "Window", "0.5", "0.8");
        Assert.True(window.IsOpen);
        Assert.Equal("0", Counter(0));
        Game.Do("tap WallBreakable/Wall_Breakable", "wait 1");

        // The breakable wall at x -12 stops him at about x -11.3, after the window has shut behind
        // him.
        Assert.InRange(X("Thief"), -11.4f, -11.2f);
        Assert.False(window.IsOpen);
        Assert.True(window.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void J20_TheChackerPriesTheWindowWithHerCatPawsThatStay()
    {
        LevelTests.Heist("Level_10", new[] { 3 }, 9);
        Window window = Script<Window>("Window/Window");
        LookLeft();

        Game.Do("tap Window/Window", "wait 1.5");
        // At the window, the Chacker's icon is Action_Piercing. The paws counter still reads ∞
        // after use, so they are not used up.
        Assert.Equal("Action_Piercing", GameObject.Find("Window/ActionIcon/Icon").renderer.sharedMaterial.name);
        Game.Do("tap Window/ActionIcon/Icon", "wait 0.8");

        Assert.True(window.IsOpen);
        Assert.False(window.IsActive());
        Assert.Equal("∞", Counter(0));
    }

    // The blown window lets the Engineer on to the breakable wall, which he breaks without a tool.
    [Fact]
    public void J20_TheEngineerBlowsTheWindowWithTheAlarmThenBreaksTheWallBehind()
    {
        LevelTests.Heist("Level_10", new[] { 1 }, 5);
        Wall_Breakable wall = Script<Wall_Breakable>("WallBreakable/Wall_Breakable");
        LookLeft();

        Use("Window", "Window", "0.7", "1");
        Assert.Contains(Explosion, Game.Log);
        Assert.False(GameObject.Find("Window/Window").renderer.enabled);
        Assert.Null(GameObject.Find("Window/Door_Light"));
        // The wall needs no tool here: the Engineer has already spent his only dynamite on the
        // window.
        Use("WallBreakable", "Wall_Breakable", "1", "1.5");

        Assert.False(wall.IsOpaque());
        Assert.False(wall.renderer.enabled);
        Assert.False(wall.GetComponent<BoxCollider2D>().enabled);
        Assert.True(GameObject.Find("SoundManager/Sound_Explosion").audio.isPlaying);
        // The blown window neither opens nor closes on his way back.
        Game.Do("tap 1200 200", "wait 1.5");
        // Walking back right past x -8 crosses the blown window without a closing sound.
        Assert.True(X("Engineer") > -8f);
        Assert.False(Playing("Sound_Door_Closing"));
    }

    // The Thief picks the window and drills the breakable wall; the Engineer walks through both and
    // blows the plain wall, which raises the alarm.
    [Fact]
    public void J20_TheThiefDrillsTheWallAndTheEngineerBlowsThePlainWallWithTheAlarm()
    {
        LevelTests.Heist("Level_10", new[] { 0, 1 }, 0, 3, 5);
        Wall_Plain plain = Script<Wall_Plain>("WallPlain/Wall_Plain");
        LookLeft();
        Use("Window", "Window", "0.5", "0.8");

        // The action wait is 0 so the drilling sound is checked while it plays. 1.2 s later the
        // wall is gone and, unlike the dynamite, the drill has raised no alarm.
        Use("WallBreakable", "Wall_Breakable", "1", "0");
        Assert.True(GameObject.Find("SoundManager/Sound_Percage").audio.isPlaying);
        Game.Do("wait 1.2");
        Assert.False(GameObject.Find("WallBreakable/Wall_Breakable").renderer.enabled);
        Assert.False(GameManager.Instance.AlarmTriggered());
        Game.Do("tap HUD/Team/Slot1");
        // The Engineer, selected now, walks through the open window and the drilled wall to reach
        // the plain wall in 3 s.
        Use("WallPlain", "Wall_Plain", "3", "1.2");

        Assert.Contains(Explosion, Game.Log);
        Assert.False(plain.IsOpaque());
        Assert.False(plain.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("0", Counter(2));
    }

    [Fact]
    public void AClosedDoorStopsAWalkingCharacterAndAnOpenOneLetsItThrough()
    {
        LevelTests.Heist("Level_10", new[] { 0 });
        LevelTests.LookAtTheMiddle();
        Door_Simple door = Script<Door_Simple>("DoorSimple/Door_Simple");

        Game.Do("tap ElectricalBox/Box", "wait 3.2");
        // With no tool, the Thief walks into the closed simple door at x 2.5 and stops at about x
        // 1.85.
        Assert.InRange(X("Thief"), 1.8f, 1.9f);
        // Setting IsOpen directly, with no tool, is enough for the next walk to reach the box.
        door.IsOpen = true;
        Game.Do("tap ElectricalBox/Box", "wait 1.5");

        Assert.InRange(X("Thief"), 5.5f, 6.5f);
    }

    [Fact]
    public void AUsedUpToolNoLongerOffersItsAction()
    {
        LevelTests.Heist("Level_10", new[] { 1 }, 5);
        LevelTests.LookAtTheMiddle();
        Use("DoorSimple", "Door_Simple", "2.9", "1");

        // With the dynamite spent, the walk to the remote door stops in front of it, and no icon
        // is offered there.
        Game.Do("tap DoorRemote/Door_Remote", "wait 2");

        Assert.InRange(X("Engineer"), 6.8f, 6.9f);
        Assert.False(GameManager.Instance.HasNeededItem(Core.Instance.GetItem(Core.ItemType.DYNAMITE)));
        Assert.Null(GameObject.Find("DoorRemote/ActionIcon"));
    }
}
