using System.Globalization;
using UnityEngine;
using Xunit;

// J24 on Level_Arcade, through the host with taps: the Chacker (shop slot 3) with cat paws (tool
// slot 9) climbs the wall at x 5.5 to 6.5 up to its window and gets behind it by the anchors, and
// sneaks under the laser gate at x 1.8 to 4.2; then the rule that the anchors wait for cat paws.
public class ClimbingTests
{
    static Transform Chacker { get { return GameObject.Find("Chacker").transform; } }

    static ChackerControl Control { get { return GameObject.Find("Chacker/ChackerSprite").GetComponent<ChackerControl>(); } }

    // A tap on the screen where that world point is.
    static string TapAt(float x, float y)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f));
        return string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", screen.x, screen.y);
    }

    [Fact]
    public void J24_WithCatPawsTheChackerClimbsToTheWindowPriesItAndGetsBehindTheWall()
    {
        LevelTests.Heist("Level_Arcade", new[] { 3 }, 9);
        LevelTests.LookAtTheMiddle();

        Game.Do(TapAt(8f, -2.2f), "wait 3.5");
        Assert.Equal(5.1f, Chacker.position.x, 2);
        Game.Do("tap ClimbingSet/Foot/ActionIcon/Icon", "wait 1.5", "tap Window/Window", "wait 2");
        Assert.True(Control.IsClimbing());
        Assert.InRange(Chacker.position.y, -0.1f, 0.2f);
        Assert.Null(GameObject.Find("ClimbingSet/Sill/Anchor A/ActionIcon"));
        Game.Do("tap Window/ActionIcon/Icon", "wait 1.5");
        Assert.False(GameObject.Find("Window/Window").GetComponent<Window>().IsActive());
        Game.Do("tap ClimbingSet/Sill/Anchor A/ActionIcon/Icon", "wait 1.5");

        Assert.False(Control.IsClimbing());
        Assert.Equal(new Vector3(7f, -2.2f, 0f), Chacker.position);
        Assert.Contains("Stop Climbing", Game.Log);
    }

    [Fact]
    public void J24_TheChackerSneaksInTheLaserZoneWhereTheThiefJustWalks()
    {
        LevelTests.Heist("Level_Arcade", new[] { 0, 3 });
        LevelTests.LookAtTheMiddle();
        Animator thief = GameObject.Find("Thief/ThiefSprite").GetComponent<Animator>();
        Animator chacker = GameObject.Find("Chacker/ChackerSprite").GetComponent<Animator>();

        Game.Do(TapAt(2.2f, -2.2f), "wait 3.5");
        Assert.InRange(GameObject.Find("Thief").transform.position.x, 1.9f, 2.5f);
        Assert.False(thief.GetBool("Sneaking"));
        Game.Do("tap Chacker", "tap LaserGate/LaserZone", "wait 2.5");
        Assert.InRange(Chacker.position.x, 2f, 4f);
        Assert.True(chacker.GetBool("Sneaking"));
        Game.Do("tap ClimbingWall", "wait 1");

        Assert.Equal(5.1f, Chacker.position.x, 2);
        Assert.False(chacker.GetBool("Sneaking"));
        Assert.False(GameManager.Instance.AlarmTriggered());
    }

    [Fact]
    public void AnAnchorOffersNoClimbWithoutCatPaws()
    {
        LevelTests.Heist("Level_Arcade", new[] { 3 });
        LevelTests.LookAtTheMiddle();

        Game.Do("tap ClimbingWall", "wait 3.5");

        Assert.Equal(5.1f, Chacker.position.x, 2);
        Assert.Null(GameObject.Find("ClimbingSet/Foot/ActionIcon"));
        Assert.False(Control.IsClimbing());
    }
}
