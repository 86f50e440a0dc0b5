/*
 * Plays the opponents of Level_7, Level_3 and Level_9 through LevelTests.Heist and taps, then
 * tests single detection rules. Those rule tests move a character with
 * CharacterControl.TranslateTo or set a field such as IsHiddenByDoor or m_MinAngle directly, so
 * that only one cause is in play. Results are read from GameManager's alarm, detection and running
 * flags, from messages in Game.Log, and from animator bools, sounds and positions. TapGround,
 * WaitFor and AssertLosingScreen are the shared steps, and TapGround needs the point already in
 * view, which is why tests slide the view first.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

// Level_7's opponents, alarm and the Cameleon's tools (J25, J26, J27), played with taps as a player
// would, then the detection rules they rest on. Level_7: the Thief, the Engineer and the Cameleon;
// shop slots 1 pliers, 2 disguise, 6 donut. The layout: a guard turning in place at x = -13, the
// electrical box at 2.5 that switches the camera watching the ground around x = 6.5, the repairer's
// home at 10, a guard patrolling from 14 to 18 (example/Opponents.cs); Level_3 has a scarecrow at 20;
// Level_9 has a box on its floor (x = 6.5) that a repairer from the ground (x = 22) reaches by the lifts.
public class OpponentTests
{
    /// <summary>
    /// Shop slot numbers passed to LevelTests.Heist: characters first, then tools.
    /// </summary>
    const int Thief = 0, Cameleon = 2;
    const int Pliers = 1, Disguise = 2, Donut = 6;

    static GameManager Manager { get { return GameManager.Instance; } }

    static GameObject Find(string path)
    {
        return GameObject.Find(path);
    }

    static T Get<T>(string path) where T : Component
    {
        return Find(path).GetComponent<T>();
    }

    static bool Playing(string sound)
    {
        return Find("SoundManager/" + sound).audio.isPlaying;
    }

    /// <summary>
    /// Found again on each use, so it follows a replayed or restarted scene.
    /// </summary>
    static Repairer TheRepairer { get { return Get<Repairer>("RepairerHome/RepairerHolder/Repairer"); } }

    // A tap on the ground at x, which must be in view.
    internal static void TapGround(float x)
    {
        // Characters stand at GroundTop + 0.8, as the position asserts below show, so the tap aims
        // at that height.
        Vector3 at = Camera.main.WorldToScreenPoint(new Vector3(x, Scenes.GroundTop + 0.8f, 0f));
        // A point outside the screen's width fails here, before any tap is sent.
        Assert.InRange(at.x, 0f, Host.ScreenWidth);
        // Pixels are rounded to whole numbers, and the invariant culture keeps the command's
        // format the same in any locale; for example, 412.6 and 298.2 give "tap 413 298".
        Game.Do(string.Format(CultureInfo.InvariantCulture, "tap {0:0} {1:0}", at.x, at.y));
    }

    // The view slides to the left end of the level.
    static void LookLeft()
    {
        // The finger moves right, so the view moves left.
        Game.Do("slide 200 360 1000 360");
    }

    static void CutTheBox()
    {
        // Walk to the box, wait 4 s for the Thief to get there, cut it with the action icon, and
        // give the cut 2.5 s.
        Game.Do("tap ElectricalBox/Box", "wait 4", "tap ElectricalBox/ActionIcon/Icon", "wait 2.5");
    }

    // Watches a tenth of a second at a time until the condition holds, for at most that long.
    static void WaitFor(System.Func<bool> condition, float seconds)
    {
        // The condition is checked before each 0.1 s wait, so the loop stops as soon as it holds;
        // for 7 s, that is about 70 waits at most.
        for (float t = 0f; t < seconds && !condition(); t += 0.1f)
            Game.Do("wait 0.1");
        // Checked once more, so a condition still false after the time fails the test.
        Assert.True(condition());
    }

    // The level end screen of a lost level: no money, the losing sound, Home, Buy and Replay only.
    static void AssertLosingScreen()
    {
        Assert.False(Manager.IsRunning());
        Assert.Null(Find("LevelEndScreen/Valid_Button"));
        Assert.NotNull(Find("LevelEndScreen/Home_Button"));
        Assert.NotNull(Find("LevelEndScreen/Buy_Button"));
        Assert.NotNull(Find("LevelEndScreen/Replay_Button"));
        // A lost level shows "0" for the safe's content.
        Assert.Equal("0", Get<TextMesh>("LevelEndScreen/Safe_Content").text);
        Assert.True(Playing("Sound_Loose"));
    }

    [Fact]
    public void J26_TheCameraSeesTheThiefWalkingUnderItAndRaisesTheAlarm()
    {
        LevelTests.Heist("Level_7", new[] { Thief });
        LevelTests.LookAtTheMiddle();

        Game.Do("tap SecurityCamera/Camera");
        WaitFor(() => Manager.AlarmTriggered(), 7f);

        // The Thief is stopped inside the camera's ground area around 6.5 when the alarm goes off.
        Assert.InRange(Find("Thief").transform.position.x, 4.5f, 7f);
        Assert.Contains("Alarm triggered by a Camera", Game.Log);
        // The alarm does not end the level at once.
        Assert.True(Manager.IsRunning());
        Assert.True(Get<Animator>("HUD/AlertEffect").GetBool("Alert"));
        Assert.True(Playing("Sound_Alarm"));
    }

    [Fact]
    public void J27_TheAlarmCountsDownThePoliceComeSevenSecondsBeforeTheEndAndAtZeroTheLevelIsLost()
    {
        LevelTests.Heist("Level_7", new[] { Thief });
        LevelTests.LookAtTheMiddle();
        Game.Do("tap SecurityCamera/Camera", "wait 6");
        float left = float.Parse(Get<TextMesh>("HUD/Timer").text, CultureInfo.InvariantCulture);
        // After 6 s, 8 to 10 s are left on the countdown.
        Assert.InRange(left, 8f, 10f);
        Assert.False(Playing("Sound_Police_Incoming"));
        // Worked: with 9.2 left, the wait is 2.7 s, so 6.5 s remain and the police sound has
        // started.
        Game.Do("wait " + (left - 6.5f).ToString(CultureInfo.InvariantCulture));
        Assert.True(Playing("Sound_Police_Incoming"));
        // One second at a time scale of 100 runs the countdown out.
        Game.Do("tap HUD/FastForward", "wait 1");

        Assert.Equal("0.00", Get<TextMesh>("HUD/Timer").text);
        Assert.False(Get<Animator>("HUD/AlertEffect").GetBool("Alert"));
        AssertLosingScreen();
        Game.Do("tap LevelEndScreen/Replay_Button");
        Assert.True(Manager.IsRunning());
        Assert.False(Manager.AlarmTriggered());
        // Replay puts the Thief back at his start of -7 and clears the alarm.
        Assert.Equal(-7f, Find("Thief").transform.position.x);
    }

    [Fact]
    public void J25_ADisguisedCameleonPassesUnderTheCameraUntilHerDisguiseRunsOut()
    {
        LevelTests.Heist("Level_7", new[] { Cameleon }, Disguise);
        LevelTests.LookAtTheMiddle();

        // Using the only disguise bought leaves 0 in the slot, and the timer starts at 19.
        Game.Do("tap HUD/Inventory/Slot0");
        Assert.Equal("Cameleon_Disguise", Find("Cameleon/CameleonSprite").renderer.sharedMaterial.name);
        Assert.Equal("19", Get<TextMesh>("HUD/Inventory/Slot0/Timer").text);
        Assert.Equal("0", Get<TextMesh>("HUD/Inventory/Slot0/Counter/CountContent").text);
        Game.Do("tap SecurityCamera/Camera", "wait 6");
        Assert.InRange(Find("Cameleon").transform.position.x, 6f, 7f);
        Assert.Equal("12", Get<TextMesh>("HUD/Inventory/Slot0/Timer").text);
        Assert.False(Manager.AlarmTriggered());
        // 13.5 s more is past the 12 shown, so the disguise ends while the Cameleon still stands
        // under the camera.
        Game.Do("wait 13.5");

        Assert.Contains("Cancelling disguise", Game.Log);
        Assert.Equal("", Get<TextMesh>("HUD/Inventory/Slot0/Timer").text);
        Assert.True(Manager.AlarmTriggered());
    }

    [Fact]
    public void J26_AGuardThatSeesTheThiefWalksToArrestHimAndTheLevelIsLost()
    {
        LevelTests.Heist("Level_7", new[] { Thief });
        LookLeft();
        // The Thief walks toward the guard turning in place at -13.
        TapGround(-9.5f);

        WaitFor(() => Manager.IsCharacterDetected(), 6f);
        Transform guard = Find("GuardStay").transform;
        // When it sees the Thief, the guard is still where it turns in place.
        Assert.InRange(guard.position.x, -13.2f, -12.8f);
        Assert.True(Get<Animator>("GuardStay/ExclamationPointParent").GetBool("Show"));
        Assert.True(Playing("Sound_Detected_By_Guard"));
        Game.Do("wait 1");

        // A second later, the guard has walked toward the Thief to arrest him.
        Assert.InRange(guard.position.x, -11.8f, -10f);
        AssertLosingScreen();
    }

    // The Thief walks up behind the guard, which turns and sees him less than 2 units away: it
    // arrests him where it stands, and neither of them slides on after the loss.
    [Fact]
    public void AGuardThatSeesTheThiefCloseArrestsHimWhereItStands()
    {
        LevelTests.Heist("Level_7", new[] { Thief });
        LookLeft();
        Game.Do("tap GuardStay");
        WaitFor(() => !Manager.IsRunning(), 6f);
        Transform guard = Find("GuardStay").transform, thief = Find("Thief").transform;
        // The Thief is 0 to 2 units right of the guard when the level is lost.
        Assert.InRange(thief.position.x - guard.position.x, 0f, 2f);
        Game.Do("wait 3");

        Assert.InRange(guard.position.x, -14f, -12f);
        Assert.InRange(thief.position.x, -13f, -11f);
        Assert.Equal(Scenes.GroundTop + 0.8f, guard.position.y, 2);
        Assert.Equal(Scenes.GroundTop + 0.8f, thief.position.y, 2);
    }

    [Fact]
    public void J25_TheDonutPutsTheGuardToSleepAndAsleepItSeesNothing()
    {
        LevelTests.Heist("Level_7", new[] { Cameleon }, Disguise, Donut);
        Game.Do("tap HUD/Inventory/Slot0");
        LookLeft();
        Game.Do("tap GuardStay", "wait 3");
        // The disguised Cameleon stops 0.6 to 1 unit right of the guard.
        Assert.InRange(Find("Cameleon").transform.position.x, -12.4f, -12f);
        Transform guard = Find("GuardStay/GuardStaySprite").transform;
        // The donut is used only once the guard's scale is positive.
        WaitFor(() => guard.localScale.x > 0f, 3.5f);
        Game.Do("tap HUD/Inventory/Slot1", "wait 1.5");

        Assert.Contains("[Donut] Guard enter", Game.Log);
        // No Laxative clone is left in the scene after the donut.
        Assert.Null(Find("Laxative(Clone)"));
        Assert.True(Get<ParticleSystem>("GuardStay/GuardStaySprite/Zzz").enableEmission);
        Assert.True(guard.GetComponent<Animator>().GetBool("Sleep"));
        Game.Do("wait 15");
        Assert.Contains("Cancelling disguise", Game.Log);
        // When the disguise runs out, the guard is still asleep and the level runs on.
        Assert.True(guard.localScale.x > 0f);
        Assert.True(Manager.IsRunning());
    }

    [Fact]
    public void J26_TheRepairerRepairsTheCutBoxAndTheCameraComesBackOnEvenInFastForward()
    {
        LevelTests.Heist("Level_7", new[] { Thief }, Pliers);
        CutTheBox();
        ElectricalBox box = Get<ElectricalBox>("ElectricalBox/Box");
        Renderer cone = Find("SecurityCamera/Field").renderer;
        Assert.False(box.IsActive());
        // Cutting the box turns the camera's cone off and opens the repairer's door.
        Assert.False(cone.enabled);
        Assert.True(TheRepairer.m_Door.IsOpen);
        // The Thief walks away from the box, so the repairer does not see him.
        TapGround(-6f);
        Game.Do("tap HUD/FastForward");
        Assert.NotEqual(Repairer.State.IDLE, TheRepairer.StateCurrent);
        // Caught between the box at 2.5 and its home at 10.
        Assert.InRange(TheRepairer.transform.position.x, 2.5f, 9f);
        // One second at a time scale of 100 lets the repairer finish and go home.
        Game.Do("wait 1", "tap HUD/FastForward");

        Assert.True(box.IsActive());
        Assert.True(cone.enabled);
        Assert.Contains("[CAMERA] Camera Activated", Game.Log);
        Assert.Equal(Repairer.State.IDLE, TheRepairer.StateCurrent);
        Assert.Equal(10f, TheRepairer.transform.position.x, 3);
        Assert.False(TheRepairer.m_Door.IsOpen);
        Assert.True(Manager.IsRunning());
    }

    [Fact]
    public void J26_TheRepairerArrestsTheThiefItSeesAtTheCutBox()
    {
        LevelTests.Heist("Level_7", new[] { Thief }, Pliers);
        CutTheBox();

        WaitFor(() => Manager.IsCharacterDetected(), 3f);
        // The Thief stayed at the box, so the repairer walks to arrest him.
        Assert.Equal(Repairer.State.WALK_AND_ARREST, TheRepairer.StateCurrent);
        Assert.True(Get<Animator>("RepairerHome/RepairerHolder/ExclamationPointParent").GetBool("Show"));
        Game.Do("wait 2");

        AssertLosingScreen();
        // The arrest ends 1.5 to 2.5 units from the Thief.
        Assert.InRange(TheRepairer.transform.position.x - Find("Thief").transform.position.x, 1.5f, 2.5f);
    }

    [Fact]
    public void J26_ARepairerThatFindsTheThiefInALiftEndsTheLevel()
    {
        LevelTests.Heist("Level_9", new[] { Thief }, Pliers);
        LevelTests.LookAtTheMiddle();
        // Fast forward is on only while the Thief walks to the stairs' door.
        Game.Do("tap HUD/FastForward", "tap Stairs/Stairs0/Door", "tap HUD/FastForward");
        Game.Do("tap Stairs/Stairs0/ActionIcon/Icon", "wait 1.5");
        Game.Do("tap ElectricalBox/Box", "wait 2", "tap ElectricalBox/ActionIcon/Icon", "wait 1");
        Assert.False(Get<ElectricalBox>("ElectricalBox/Box").IsActive());
        Game.Do("slide 1000 360 280 360", "tap Lifts/Lift1/Lift", "wait 0.5", "tap Lifts/Lift1/ActionIcon/Icon", "wait 1");
        // Hidden by the lift's door while the repairer walks to the box.
        Assert.True(Get<Thief>("Thief/ThiefSprite").IsHiddenByDoor);
        Assert.Equal(Repairer.State.WALK, TheRepairer.StateCurrent);
        Game.Do("tap HUD/FastForward");

        Assert.Contains("Lost by guard", Game.Log);
        // Seen in the lift even though hidden by its door, and the level is lost.
        Assert.True(TheRepairer.IsDetectedCharacterInLift);
        Assert.Equal(10f, TheRepairer.transform.position.x, 3);
        AssertLosingScreen();
    }

    [Fact]
    public void J25_ARepairerThatAteTheDonutSleepsAndSeesTheThiefNoMore()
    {
        LevelTests.Heist("Level_7", new[] { Thief, Cameleon }, Pliers, Donut);
        LevelTests.LookAtTheMiddle();
        Game.Do("tap Cameleon");
        // The Cameleon puts the donut (slot 1, after the pliers) down near the box, then walks out
        // of the way.
        TapGround(3.4f);
        Game.Do("wait 3.5", "tap HUD/Inventory/Slot1", "wait 1");
        TapGround(-5f);
        // The Thief is selected again for the cut.
        Game.Do("tap Thief");
        CutTheBox();
        TapGround(-6f);
        Game.Do("wait 4");

        Assert.Contains("[Donut] Repairer enter", Game.Log);
        // Coming to the box, the repairer eats the donut and sleeps.
        Assert.Equal(Repairer.State.SLEEP, TheRepairer.StateCurrent);
        Assert.True(Get<ParticleSystem>("RepairerHome/RepairerHolder/Zzz").enableEmission);
        // The Thief goes back to the box, next to the sleeping repairer, which does not see him.
        TapGround(2.5f);
        Game.Do("wait 4");
        Assert.InRange(TheRepairer.transform.position.x - Find("Thief").transform.position.x, 1f, 3f);
        Assert.True(Manager.IsRunning());
    }

    [Fact]
    public void ThePatrollingGuardWalksBetweenItsEndsAndTheStayingOneTurnsInPlace()
    {
        Game.Start("Level_7");
        Transform patrol = Find("GuardPatrol").transform;
        // Five seconds after Pause, the patrolling guard is still between its ends.
        Game.Do("wait 1", "tap HUD/Pause", "wait 5");
        Assert.InRange(patrol.position.x, 13f, 19f);
        // Slot 0 starts selected, so one tap adds the Thief, and two Validates start the heist.
        Game.Do("tap CharacterShop/ItemsOrigin/Item0", "tap PreparationScreen/ValidateButton", "tap PreparationScreen/ValidateButton");
        // Two taps leave the time scale at 1, as J17 shows, so the 200 frames run at normal speed.
        Game.Do("tap HUD/FastForward", "tap HUD/FastForward");
        Transform stay = Find("GuardStay/GuardStaySprite").transform;
        float min = float.MaxValue, max = float.MinValue, stayFacing = stay.localScale.x;
        int stayTurns = 0;
        for (int frame = 0; frame < 200; frame++)
        {
            Player.Step();
            min = Mathf.Min(min, patrol.position.x);
            max = Mathf.Max(max, patrol.position.x);
            // A change of localScale.x marks a turn of the staying guard.
            if (stay.localScale.x != stayFacing)
            {
                stayTurns++;
                stayFacing = stay.localScale.x;
            }
        }

        // About 14 and 18: the patrol's two ends.
        Assert.InRange(min, 13.8f, 14.2f);
        Assert.InRange(max, 17.8f, 18.3f);
        Assert.InRange(stayTurns, 2, 3);
        Assert.True(Manager.IsRunning());
    }

    [Fact]
    public void AScarecrowThatSeesACharacterEndsTheLevel()
    {
        LevelTests.Heist("Level_3", new[] { Thief });
        Transform scarecrow = Find("Scarecrow/ScarecrowSprite").transform;
        float facing = scarecrow.localScale.x;
        WaitFor(() => scarecrow.localScale.x != facing, 3.5f);
        // The Thief is put 1.5 units from the scarecrow at 20, on the side of its scale's sign;
        // for a positive scale, at 21.5.
        Get<CharacterControl>("Thief/ThiefSprite").TranslateTo(new Vector2(20f + Mathf.Sign(scarecrow.localScale.x) * 1.5f, Scenes.GroundTop + 0.8f));
        Game.Do("wait 0.5");

        Assert.True(Get<Animator>("Scarecrow/ExclamationPointParent").GetBool("Show"));
        AssertLosingScreen();
    }

    [Fact]
    public void AGuardSeesNeitherAHiddenCharacterNorOneHiddenByADoorButSeesItOnceVisible()
    {
        LevelTests.Heist("Level_7", new[] { Thief });
        Transform guard = Find("GuardStay/GuardStaySprite").transform;
        float facing = guard.localScale.x;
        WaitFor(() => guard.localScale.x != facing, 3.5f);
        Thief thief = Get<Thief>("Thief/ThiefSprite");
        thief.Hide();
        // The hidden Thief is put 1.5 units from the guard at -13, on the side of its scale's
        // sign, where the guard sees him once visible.
        Get<CharacterControl>("Thief/ThiefSprite").TranslateTo(new Vector2(-13f + Mathf.Sign(guard.localScale.x) * 1.5f, Scenes.GroundTop + 0.8f));
        Game.Do("wait 0.3");
        Assert.True(Manager.IsRunning());
        thief.Show();
        thief.IsHiddenByDoor = true;
        Game.Do("wait 0.3");
        Assert.True(Manager.IsRunning());
        thief.IsHiddenByDoor = false;
        // Visible again and not hidden by a door, the Thief is seen within 0.3 s.
        Game.Do("wait 0.3");

        Assert.Contains("Lost by guard", Game.Log);
        Assert.False(Manager.IsRunning());
    }

    // A camera whose limits start below zero sweeps down to its minimum.
    [Fact]
    public void ARotatingCameraWithANegativeMinimumTurnsBelowZero()
    {
        Game.Start("Level_7");
        Transform camera = Find("SecurityCamera/Camera").transform;
        // Changed after the scene started, while the camera turns.
        Get<CameraDetection>("SecurityCamera/Camera").m_MinAngle = -10f;

        float lowest = 0f;
        for (int i = 0; i < 70; i++)
        {
            Game.Do("wait 0.1");
            float turn = camera.localEulerAngles.z;
            // Euler angles come back between 0 and 360, so angles over 180 map below zero; for
            // example, 350 becomes -10.
            lowest = Mathf.Min(lowest, turn > 180f ? turn - 360f : turn);
        }

        Assert.InRange(lowest, -10.5f, -9.5f);
    }

    [Fact]
    public void TheCameraConeMeetsTheGroundUnderItsMarkersFromTheFirstFrame()
    {
        Game.Start("Level_7");

        Vector3[] cone = Get<MeshFilter>("SecurityCamera/Field").mesh.vertices;
        // The cone's first vertex is at the camera, (6.5, 2, 0).
        Assert.Equal(new Vector3(6.5f, 2f, 0f), cone[0]);
        Assert.Equal(5.5f, cone[1].x, 3);
        Assert.Equal(7.5f, cone[2].x, 3);
        // The other two vertices lie on the ground, one unit either side of 6.5.
        Assert.Equal(Scenes.GroundTop, cone[1].y, 3);
    }
}
