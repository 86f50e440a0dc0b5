/*
 * Plays the controller and exit scenarios of several levels through scripted host commands, then
 * checks the scene afterwards. Each test calls LevelTests.Heist with a level, the team's character
 * indices and any shop slots. It then sends tap, wait and slide commands through Game.Do and reads
 * objects back by their hierarchy path. Press bundles the walk-then-act pattern. Every assert
 * assumes the previous walk or action has finished within its wait, so the wait lengths are part
 * of each test.
 */
using UnityEngine;
using Xunit;

// The controllers (J21) and the other exits (J28) of example/Controllers.cs, played through the host
// with taps, as a player would: Level_3 (box, remote door, camera, bonus), Level_4 (Safer_Level4 and
// the van that drives away), Level_5 (plain wall, van), Level_6 (switch, remote door, tunnel),
// Level_8 (airport computer, light, bird cage, plane) and Level_Arcade's left (computer, door).
// Shop slots: the Thief 0, the Engineer 1, the Chacker 3 (arcade); the pliers 1, the dynamite 4
// (Level_5).
public class ControllerTests
{
    /// <summary>
    /// GameObject.Find returns null when no active object has that path, so a wrong or vanished
    /// path fails here with a NullReferenceException rather than an assert message. Tests that
    /// expect an object to be gone call GameObject.Find directly and assert null.
    /// </summary>
    static T Get<T>(string path) where T : Component
    {
        return GameObject.Find(path).GetComponent<T>();
    }

    static string Text(string path)
    {
        return Get<TextMesh>(path).text;
    }

    static float X(string path)
    {
        return GameObject.Find(path).transform.position.x;
    }

    static string Material(string path)
    {
        return GameObject.Find(path).renderer.sharedMaterial.name;
    }

    // Taps the object (the selected character walks to it), waits for the walk, taps its action.
    static void Press(string path, float walk)
    {
        // The icon path keeps only the first segment of the target: "Computer/Computer" becomes
        // "Computer/ActionIcon/Icon". The walk wait must cover the whole walk, or the icon tap
        // comes before the character arrives.
        Game.Do("tap " + path, "wait " + walk, "tap " + path.Split('/')[0] + "/ActionIcon/Icon");
    }

    [Fact]
    public void J21_TheThiefCutsTheBoxWhichUnlocksTheRemoteDoorAndSwitchesTheCameraOff()
    {
        LevelTests.Heist("Level_3", new[] { 0 }, 1);
        LevelTests.LookAtTheMiddle();
        Door_Remote door = Get<Door_Remote>("DoorRemote/Door_Remote");
        CameraDetection camera = Get<CameraDetection>("Camera/CameraDetection");
        Assert.True(door.IsActive);
        Assert.True(camera.IsActive());

        Game.Do("tap ElectricalBox/Box", "wait 2", "tap ElectricalBox/ActionIcon/Icon", "wait 1.5");
        Assert.Equal("Box_Off", Material("ElectricalBox/Box"));
        Assert.Null(GameObject.Find("ElectricalBox/ActionIcon"));
        Assert.False(door.IsActive);
        Assert.Equal("Door_Light_Open", Material("DoorRemote/Door_Light"));
        Assert.False(camera.IsActive());
        Assert.False(GameObject.Find("Camera/Field").renderer.enabled);
        Assert.Contains("[CAMERA] Camera Deactivated", Game.Log);
        Game.Do("tap Camera/CameraDetection", "wait 3");

        Assert.InRange(X("Thief"), 4f, 5f);
        Assert.False(GameManager.Instance.AlarmTriggered());
    }

    [Fact]
    public void J21_TheChackerHacksTheComputerWhichUnlocksItsDoor()
    {
        LevelTests.Heist("Level_Arcade", new[] { 3 });
        // Dragging from left to right brings the left side of the arcade, with the computer, on
        // screen.
        Game.Do("slide 200 360 1100 360");
        Press("Computer/Computer", 2f);
        Game.Do("wait 1.5");
        Assert.Equal("Computer_Off", Material("Computer/Computer"));
        Assert.False(Get<Door_Remote>("DoorComputer/Door_Remote").IsActive);
        // A tap near the screen's left edge sends the Chacker through the unlocked door; x below
        // -12 means the Chacker got past it.
        Game.Do("tap 80 200", "wait 2.5");

        Assert.True(X("Chacker") < -12f);
    }

    [Fact]
    public void J21_J28_TheSwitchOpensTheWayToTheTunnelWhichWins()
    {
        LevelTests.Heist("Level_6", new[] { 0 });
        LevelTests.LookAtTheMiddle();
        Press("Switch/Switch", 2f);
        Game.Do("wait 1");
        Assert.False(Get<Door_Remote>("DoorRemote/Door_Remote").IsActive);
        Assert.False(GameObject.Find("Switch/ActionIcon/Icon").renderer.enabled);
        // The Time label holds a number while the switch is on. InvariantCulture keeps the parse
        // independent of the machine's decimal separator. One second after the switch is used, the
        // label reads between 3.5 and 4.5.
        Assert.InRange(float.Parse(Text("Switch/ActionIcon/Time"), System.Globalization.CultureInfo.InvariantCulture), 3.5f, 4.5f);
        Game.Do("tap Tunnel/Tunnel", "wait 2.5");

        Assert.Equal("0 $", Text("LevelEndScreen/Total_Content"));
        Assert.True(GameObject.Find("SoundManager/Sound_Win").audio.isPlaying);
    }

    [Fact]
    public void J21_J28_TheAirportComputerGreensTheLightDropsTheBagAndReadiesThePlaneWhichFliesAwayToWin()
    {
        LevelTests.Heist("Level_8", new[] { 0 });
        LevelTests.LookAtTheMiddle();
        Plane plane = Get<Plane>("Plane/Plane");
        Assert.False(plane.IsActive());
        Press("AirportComputer/AirportComputer", 2f);
        Game.Do("wait 1.5");
        Assert.True(Get<AirportLight>("AirportLight/Light").LightOn);
        // The light shows its state through the mesh UVs: the first UV moving to (0.5, 0) is the
        // check that it turned green.
        Assert.Equal(new Vector2(0.5f, 0f), Get<MeshFilter>("AirportLight/Light").mesh.uv[0]);
        Assert.True(plane.IsActive());
        Assert.True(GameObject.Find("SoundManager/Sound_Boucle_Boing_Ready").audio.isPlaying);
        Press("Plane/Plane", 2.5f);
        Game.Do("wait 1");
        Assert.True(GameObject.Find("Thief/ThiefSprite").GetComponent<Thief>().IsHidden());
        Assert.True(GameManager.Instance.IsPlayingAlternativeWin());
        Game.Do("wait 2.5");

        // With precision 2, xUnit compares both values rounded to two decimals, so the bag must
        // have dropped to y -2.75.
        Assert.Equal(-2.75f, GameObject.Find("BirdCage/Cage/MoneyBag").transform.position.y, 2);
        Assert.Equal(new Vector2(21f, 8f), (Vector2)GameObject.Find("Plane/Plane").transform.position);
        Assert.Equal("0 $", Text("LevelEndScreen/Total_Content"));
        Assert.DoesNotContain("Exception", Game.Log);
    }

    [Fact]
    public void J28_WithTheAlarmTheSafesOpenerWinsWhenHeReachesTheVan()
    {
        LevelTests.Heist("Level_5", new[] { 1 }, 4);
        LevelTests.LookAtTheMiddle();
        // Heading for the safe, the Engineer is stopped at the plain wall, whose icon lets him
        // blow it with the dynamite; the explosion raises the alarm.
        Game.Do("tap Safe/Safer", "wait 2.5", "tap WallPlain/ActionIcon/Icon", "wait 1");
        Assert.Contains("Alarm triggered by the sound of an explosion", Game.Log);
        Game.Do("tap Safe/ActionIcon/Icon", "wait 2.5");
        // With the alarm on, opening the safe does not end the level; the Engineer becomes the
        // Stealer and must still reach the van.
        Assert.True(GameManager.Instance.IsRunning());
        Assert.IsType<Engineer>(GameManager.Instance.Stealer);
        Game.Do("tap Van/Van", "wait 2");

        Assert.Equal("+ 50 $", Text("LevelEndScreen/Safe_Content"));
        Assert.Equal("- 300 $", Text("LevelEndScreen/Inventory_Content"));
        // The total is the loot minus the tools: 50 - 300 = -250.
        Assert.Equal("-250 $", Text("LevelEndScreen/Total_Content"));
    }

    [Fact]
    public void J28_TheBonusCountsInTheScore()
    {
        LevelTests.Heist("Level_3", new[] { 0 });
        Press("Bonus/BonusItem", 1f);
        Game.Do("wait 1.5");
        Assert.Null(GameObject.Find("Bonus"));
        Game.Do("tap Safe/Safer", "wait 3.5", "tap Safe/ActionIcon/Icon", "wait 2.5");

        Assert.Equal("+ 100 $", Text("LevelEndScreen/Bonus_Content"));
        Assert.Equal("150 $", Text("LevelEndScreen/Total_Content"));
    }

    [Fact]
    public void J28_TheLevel4SafeDoesNotWinButTheVanDrivesAwayAndWins()
    {
        LevelTests.Heist("Level_4", new[] { 0 });
        Assert.Null(GameObject.Find("Safe"));
        Game.Do("tap SafeLevel4/Safer_Level4", "wait 2.5", "tap SafeLevel4/ActionIcon/Icon", "wait 2.5");
        Assert.True(GameManager.Instance.IsRunning());
        Press("VanLevelEnder/Van", 1f);
        Game.Do("wait 1.5");
        Assert.True(GameObject.Find("Thief/ThiefSprite").GetComponent<Thief>().IsHidden());
        // 1.5 s after the Thief boards, the van is already past x 3, and 2 s later it is at x 11.5
        // with the end screen showing the 80 $ loot.
        Assert.True(X("VanLevelEnder/Van") > 3f);
        Game.Do("wait 2");

        Assert.Equal(11.5f, X("VanLevelEnder/Van"), 2);
        Assert.Equal("+ 80 $", Text("LevelEndScreen/Safe_Content"));
        Assert.Equal("80 $", Text("LevelEndScreen/Total_Content"));
    }

    // The rules the jobs rest on.

    [Fact]
    public void ASwitchTurnsBackAfterItsTimeAndItsDoorFollowsEveryToggle()
    {
        LevelTests.Heist("Level_6", new[] { 0 });
        Door_Remote door = Get<Door_Remote>("DoorRemote/Door_Remote");
        Press("Switch/Switch", 2f);
        Game.Do("wait 1");
        Assert.False(door.IsActive);
        // After 4.5 s more the switch has turned back by itself: the door locks again, its light
        // shows closed, the Time label is empty and the icon is back.
        Game.Do("wait 4.5");
        Assert.True(door.IsActive);
        Assert.Equal("Door_Light_Closed", Material("DoorRemote/Door_Light"));
        Assert.Equal(string.Empty, Text("Switch/ActionIcon/Time"));
        Assert.True(GameObject.Find("Switch/ActionIcon/Icon").renderer.enabled);
        // The Thief is still by the switch, so its icon can be tapped again without a walk, and
        // the door unlocks on this second toggle.
        Game.Do("tap Switch/ActionIcon/Icon", "wait 1");

        Assert.False(door.IsActive);
    }

    [Fact]
    public void TheVanWinsOnlyForTheOneWhoCarriesTheLootAfterTheAlarm()
    {
        LevelTests.Heist("Level_5", new[] { 1 }, 4);
        LevelTests.LookAtTheMiddle();
        Game.Do("tap Safe/Safer", "wait 2.5", "tap WallPlain/ActionIcon/Icon", "wait 1", "tap Van/Van", "wait 2");

        Assert.InRange(X("Engineer"), 3f, 5f);
        Assert.True(GameManager.Instance.IsRunning());
        Assert.True(GameManager.Instance.AlarmTriggered());
    }
}
