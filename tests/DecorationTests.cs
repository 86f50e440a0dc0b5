using TexturePacker;
using UnityEngine;
using Xunit;

// J33 on Level_2, through the host with taps: the decoration runs by itself once the heist starts.
public class DecorationTests
{
    [Fact]
    public void J33_Level2RunsItsDecorationAndTheApiTestSpriteStopsAtFrame4()
    {
        LevelTests.Heist("Level_2", new[] { 0 });
        Transform fan = GameObject.Find("House/Fan").transform;
        float turned = fan.localEulerAngles.z;

        Game.Do("tap Safe/Safer", "wait 3");

        TPSpriteAnimation stopped = GameObject.Find("TexturePacker/ApiTest").GetComponent<TPSpriteAnimation>();
        Assert.Equal(4, stopped.currentFrame);
        Assert.False(stopped.isPlaying);
        Assert.NotEqual(turned, fan.localEulerAngles.z);
        Assert.False(GameObject.Find("Berlin/BerlinWall").collider2D.enabled);
        int thief = 1 << Scenes.LayerCharacter1;
        Assert.Equal(0, GameObject.Find("Outside Light").light.cullingMask & thief);
        Assert.Equal(thief, GameObject.Find("House/Room/Spot").light.cullingMask & thief);
        // Nothing rings the alarm in Level_2: the alarm light waits for it.
        Transform alarm = GameObject.Find("House/AlarmLight").transform;
        Assert.Equal(Quaternion.identity, alarm.rotation);
        GameManager.Instance.Alarm("the test");
        Game.Do("wait 0.5");
        Assert.NotEqual(Quaternion.identity, alarm.rotation);
        Assert.DoesNotContain("Exception", Game.Log);
    }
}
