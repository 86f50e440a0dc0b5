/*
 * Plays Level_9's floors and vehicles through scripted taps, then checks where characters end up
 * and what state they are in. Heist is given the team and the shop slots named by the constants,
 * and long walks go through WalkTo. Positions are read from the characters' holder objects and
 * states from the CharacterControl on each holder's sprite child. Action icons are compared by
 * their material names. TapWorld turns a world point into a screen tap through the main camera, so
 * the tap lands on that point wherever the view has moved.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

// Level_9's floors and vehicles (J22, J23) and the fast forward lock of J17, played through the
// host with taps as a player would: a floor above the ground (x = 1..9.5, top y = 2) reached by the
// stairs (ground x = 1.5, floor x = 2.5), the lifts (ground x = 10, floor x = 8) and the trampoline
// (x = 12); the helicopter (x = 14.5) and the drilling machine (x = 20.5) beyond. Level_9 sells the
// drilling machine (shop slot 4), the helicopter (6) and the trampoline (8).
public class FloorTests
{
    /// <summary>
    /// These are the shop slots handed to Heist. The bought tool then takes the first HUD inventory
    /// slot, as the trampoline counter under Slot0 shows.
    /// </summary>
    const int Machine = 4, Helicopter = 6, Trampoline = 8;
    // A character standing on the ground and on the floor: its holder's height.
    const float OnGround = -2.2f, OnFloor = 2.8f;

    static Transform Holder(string name)
    {
        return GameObject.Find(name).transform;
    }

    static CharacterControl Control(string name)
    {
        return GameObject.Find(name + "/" + name + "Sprite").GetComponent<CharacterControl>();
    }

    // The picture of that holder's action icon, or null when the icon is not shown.
    static string Icon(string holder)
    {
        // GameObject.Find skips inactive objects, so a hidden icon and a missing one both give
        // null.
        GameObject icon = GameObject.Find(holder + "/ActionIcon/Icon");
        return icon != null ? icon.renderer.sharedMaterial.name : null;
    }

    static bool Shown(string path)
    {
        return GameObject.Find(path).renderer.enabled;
    }

    // The view slides right (the camera then shows about x = 4 to 22), as a player looks for the
    // objects beyond the first view.
    static void LookRight()
    {
        Game.Do("slide 1150 360 80 360");
    }

    // A long walk in fast forward, the last steps at normal speed.
    static void WalkTo(string path)
    {
        // The two FastForward taps toggle it, so fast forward must be off when WalkTo starts; the
        // trampoline test shows one toggle reaching a timeScale of 100.
        Game.Do("tap HUD/FastForward", "tap " + path, "wait 1", "tap HUD/FastForward", "wait 1");
    }

    static void TapWorld(float x, float y)
    {
        // z 0 is the plane the characters walk in. The screen point depends on where the camera is
        // at the moment of the call.
        Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f));
        // InvariantCulture keeps a point as the decimal separator in the command, whatever the
        // machine's culture.
        Game.Do(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", screen.x, screen.y));
    }

    [Fact]
    public void J22_TheStairsTakeTheThiefUpToTheFloorAndBackDown()
    {
        LevelTests.Heist("Level_9", new[] { 0 });
        LevelTests.LookAtTheMiddle();

        Game.Do("tap Stairs/Stairs0/Door", "wait 2.5");
        Assert.Equal("Action_Stairs_Up", Icon("Stairs/Stairs0"));
        Game.Do("tap Stairs/Stairs0/ActionIcon/Icon", "wait 1.5");
        // Assert.Equal on Vector3 uses its exact Equals, so the stairs must set the holder exactly
        // at (2.5, 2.8, 0).
        Assert.Equal(new Vector3(2.5f, OnFloor, 0f), Holder("Thief").position);
        Assert.True(Control("Thief").IsWaitingForOrder());
        Assert.Equal("Action_Stairs_Down", Icon("Stairs/Stairs1"));
        Game.Do("tap Stairs/Stairs1/ActionIcon/Icon", "wait 1.5");

        Assert.Equal(new Vector3(1.5f, OnGround, 0f), Holder("Thief").position);
        Assert.True(Control("Thief").IsWaitingForOrder());
    }

    [Fact]
    public void J22_ALiftTakesTheThiefInAndATapOnTheOtherLiftLetsHimOutUpstairs()
    {
        LevelTests.Heist("Level_9", new[] { 0 });
        LookRight();
        WalkTo("Lifts/Lift0/Lift");

        // Entering the lift hides the Thief behind it and offers Action_Lift_Out at both lifts, so
        // he can leave from either one.
        Game.Do("tap Lifts/Lift0/ActionIcon/Icon", "wait 1.5");
        Assert.Equal(CharacterControl.Movement.IN_LIFT, Control("Thief").GetCurrentMovement());
        Assert.True(InteractionManager.Instance.SelectedCharacter.IsHiddenByDoor);
        Assert.Equal("Action_Lift_Out", Icon("Lifts/Lift0"));
        Assert.Equal("Action_Lift_Out", Icon("Lifts/Lift1"));
        // Tapping the other lift's body, not its icon, lets him out at x 8 on the floor and frees
        // the lift group.
        Game.Do("tap Lifts/Lift1/Lift", "wait 1");

        Assert.Equal(new Vector3(8f, OnFloor, 0f), Holder("Thief").position);
        Assert.True(Control("Thief").IsWaitingForOrder());
        Assert.False(InteractionManager.Instance.SelectedCharacter.IsHiddenByDoor);
        Assert.False(GameObject.Find("Lifts").GetComponent<LiftGroup>().IsUsed);
        Assert.Equal("Action_Lift_In", Icon("Lifts/Lift1"));
    }

    [Fact]
    public void J22_TheTrampolineSetUpWithItsToolBouncesTheThiefOntoTheFloorWithFastForwardLocked()
    {
        LevelTests.Heist("Level_9", new[] { 0 }, Trampoline);
        LookRight();
        WalkTo("TrampolineSpot/Trampoline_Bottom");

        Assert.Equal("Tool_Trampoline", Icon("TrampolineSpot"));
        // The first icon use sets the trampoline up and spends the tool: its counter in Slot0
        // drops to 0 and the icon becomes the jump.
        Game.Do("tap TrampolineSpot/ActionIcon/Icon", "wait 2.5");
        Assert.NotNull(GameObject.Find("TrampolineSpot/Trampoline_Bottom/Trampoline"));
        Assert.Equal("0", GameObject.Find("HUD/Inventory/Slot0/Counter/CountContent").GetComponent<TextMesh>().text);
        Assert.Equal("Action_Trampoline_Jump", Icon("TrampolineSpot"));
        Game.Do("tap TrampolineSpot/ActionIcon/Icon");
        Assert.Equal(CharacterControl.Movement.BOUNCE, Control("Thief").GetCurrentMovement());
        Assert.True(GameObject.Find("TrampolineSpot/Trampoline_Bottom/Trampoline").animation.IsPlaying("Trampoline"));
        // While the Thief bounces, a FastForward tap leaves timeScale at 1 and shows the lock
        // instead.
        Game.Do("tap HUD/FastForward");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shown("Main Camera/FastForwardLock"));
        Game.Do("wait 1");

        Assert.Equal(OnFloor, Holder("Thief").position.y, 3);
        Assert.InRange(Holder("Thief").position.x, 8.5f, 9.5f);
        Assert.True(Control("Thief").IsWaitingForOrder());
        Assert.False(Shown("Main Camera/FastForwardLock"));
        // Once he has landed, the lock is gone and the same tap sets timeScale to 100.
        Game.Do("tap HUD/FastForward");
        Assert.Equal(100f, Time.timeScale);
    }

    [Fact]
    public void J23_TheHelicopterTakesTheThiefUpFliesWhereTappedDropsHimOnTheFloorAndLeaves()
    {
        LevelTests.Heist("Level_9", new[] { 0 }, Helicopter);
        Helicopter helicopter = GameObject.Find("Helicopter/Body").GetComponent<Helicopter>();
        Assert.True(helicopter.IsVisible);
        LookRight();
        WalkTo("Helicopter/Body");

        Game.Do("tap Helicopter/ActionIcon/Icon", "wait 1.5");
        Assert.Same(InteractionManager.Instance.SelectedCharacter, helicopter.GetCharacterInside());
        // Inside the helicopter the Thief's holder is moved to z -11; it returns to 0 when he is
        // dropped.
        Assert.Equal(-11f, Holder("Thief").position.z);
        Game.Do("wait 3");
        Assert.InRange(Holder("Helicopter").position.y, 3f, 4.1f);
        // A world tap at x 5 over the floor sends the helicopter there, and the next icon tap
        // drops the Thief at floor height.
        TapWorld(5f, 0f);
        Game.Do("wait 2");
        Assert.InRange(Holder("Helicopter").position.x, 4.5f, 5.5f);
        Game.Do("tap Helicopter/ActionIcon/Icon", "wait 1");

        Assert.Null(helicopter.GetCharacterInside());
        Assert.InRange(Holder("Thief").position.x, 4.5f, 5.5f);
        Assert.Equal(OnFloor, Holder("Thief").position.y, 3);
        Assert.Equal(0f, Holder("Thief").position.z);
        Assert.True(Control("Thief").IsWaitingForOrder());
        float leaving = Holder("Helicopter").position.x;
        Game.Do("wait 1");
        Assert.True(Holder("Helicopter").position.x > leaving + 4f);
    }

    [Fact]
    public void J23_TheEngineerChoosesADrillingPathRidesItWithFastForwardLockedAndComesOutAtItsEnd()
    {
        LevelTests.Heist("Level_9", new[] { 1 }, Machine);
        DrillingMachine machine = GameObject.Find("DrillingMachine/Machine").GetComponent<DrillingMachine>();
        LookRight();
        WalkTo("DrillingMachine/Machine");

        Game.Do("tap DrillingMachine/ActionIcon/Icon", "wait 2.5");
        // While the Engineer is inside the machine his holder cannot be found, and Path0 is
        // highlighted first.
        Assert.Null(GameObject.Find("Engineer"));
        Assert.True(GameObject.Find("DrillingMachine/Paths/Path0").GetComponent<Animator>().GetBool("Highlight"));
        // Tapping the end zone of Path1 chooses that path: the machine runs and Path0 loses its
        // highlight.
        Game.Do("tap DrillingMachine/Paths/Path1/Node1/EndZone");
        Assert.True(machine.GetComponent<Animator>().GetBool("Run"));
        Assert.False(GameObject.Find("DrillingMachine/Paths/Path0").GetComponent<Animator>().GetBool("Highlight"));
        Game.Do("tap HUD/FastForward");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shown("Main Camera/FastForwardLock"));
        Game.Do("wait 4");

        // After 4 s, the Engineer and the machine stand together at the path's end, at x 16.5 on
        // the ground.
        Assert.Equal(new Vector3(16.5f, OnGround, 0f), Holder("Engineer").position);
        Assert.True(Control("Engineer").IsWaitingForOrder());
        Assert.Equal(Holder("Engineer").position, machine.transform.position);
        Assert.False(machine.IsActive());
        Assert.False(Shown("Main Camera/FastForwardLock"));
        Texture2D mask = (Texture2D)GameObject.Find("DrillingMachine/DrilledGround").renderer.material.GetTexture("_Mask");
        // The mask's pixels are 0.1 units from (14, -5): under the chosen path's lowest point
        // (18.5, -3.5) the ground is drilled, under the other one's (22.5, -3.5) it is not.
        Assert.Equal(1f, mask.GetPixel(45, 15).a);
        // Worked: (45, 15) maps to (14 + 4.5, -5 + 1.5) = (18.5, -3.5), and (85, 15) maps to
        // (22.5, -3.5).
        Assert.Equal(0f, mask.GetPixel(85, 15).a);
    }

    // The rules the jobs rest on.

    [Fact]
    public void ACharacterWalkingOffTheFloorFallsAndLandsBackInItsIdleState()
    {
        LevelTests.Heist("Level_9", new[] { 0 });
        Game.Do("tap Stairs/Stairs0/Door", "wait 2.5", "tap Stairs/Stairs0/ActionIcon/Icon", "wait 1.5");

        // The tap at x -1 lies left of the floor's start at x 1, so the Thief walks off its edge;
        // half a second later he is falling.
        TapWorld(-1f, 0f);
        Game.Do("wait 0.5");
        Assert.Equal(CharacterControl.Movement.FALL, Control("Thief").GetCurrentMovement());
        Game.Do("wait 1");

        Assert.Equal(OnGround, Holder("Thief").position.y, 3);
        // He lands on the ground just left of the floor, between x 0 and 0.7. He is idle again,
        // with the Fall flag cleared and the landing sound playing.
        Assert.InRange(Holder("Thief").position.x, 0f, 0.7f);
        Assert.True(Control("Thief").IsWaitingForOrder());
        Assert.False(Control("Thief").GetComponent<Animator>().GetBool("Fall"));
        Assert.True(GameObject.Find("SoundManager/Sound_Landing").audio.isPlaying);
    }

    [Fact]
    public void TheTrampolineOffersNothingWithoutItsToolNorTheDrillingMachineToAnyoneButTheEngineer()
    {
        LevelTests.Heist("Level_9", new[] { 0 }, Machine);
        LookRight();
        WalkTo("TrampolineSpot/Trampoline_Bottom");
        Assert.Null(Icon("TrampolineSpot"));
        WalkTo("DrillingMachine/Machine");

        // The Thief does reach the machine at about x 20.5, so the missing icon is down to him not
        // being the Engineer.
        Assert.InRange(Holder("Thief").position.x, 20.2f, 20.8f);
        Assert.Null(Icon("DrillingMachine"));
    }

    [Fact]
    public void TheHelicopterAndTheDrillingMachineStayHiddenUnlessBought()
    {
        LevelTests.Heist("Level_9", new[] { 0, 1 }, Trampoline);

        // Buying only the trampoline leaves both vehicles hidden through their Animator's Hide
        // flag, with their 2D colliders off.
        foreach (string vehicle in new[] { "Helicopter/Body", "DrillingMachine/Machine" })
        {
            GameObject body = GameObject.Find(vehicle);
            Assert.True(body.GetComponent<Animator>().GetBool("Hide"));
            Assert.False(body.collider2D.enabled);
        }
    }
}
