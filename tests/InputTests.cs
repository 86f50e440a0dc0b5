/*
 * Drives InputManager frame by frame: Input.SetTouches sets the touches held on the next frame
 * (none when called empty), and Player.Step runs one frame. Each test starts a new run of the main
 * menu and reads the manager's click, slide and pinch state between steps.
 */
using UnityEngine;
using Xunit;

// The input rules the menus rest on (InputManager, with the scenes' inspector values: 0.2 s,
// 20 pixels), driven by touches frame by frame on the main menu's empty middle, where
// MainMenusManager reads the input once a frame.
public class InputTests
{
    static InputManager StartMenu()
    {
        Game.Start("Main Menu");
        return Singleton<InputManager>.Instance;
    }

    [Fact]
    public void ShortTouchIsOneClickOfOneFrameAtItsPlace()
    {
        InputManager input = StartMenu();

        Input.SetTouches(new Vector2(640f, 360f));
        Player.Step();
        // A touch that is still down is not yet a click; the click is reported on the frame the
        // touch lifts.
        Assert.False(input.IsClicking());
        Input.SetTouches();
        Player.Step();
        Assert.True(input.IsClicking());
        Assert.Equal(new Vector2(640f, 360f), input.GetScreenSpaceInteractionPosition());
        // One frame after the click, nothing is reported any more.
        Player.Step();

        Assert.False(input.IsInteracting());
    }

    [Fact]
    public void HeldTouchIsASlideAndNeverAClick()
    {
        InputManager input = StartMenu();

        Input.SetTouches(new Vector2(640f, 360f));
        // 0.3 s is longer than the 0.2 s limit, so the held touch turns into a slide, and lifting
        // it afterwards gives no click.
        Player.Run(0.3f);
        Assert.True(input.IsSliding());
        Input.SetTouches();
        Player.Step();

        Assert.False(input.IsInteracting());
    }

    [Fact]
    public void MovedTouchIsASlideOfTheWorldDistanceAgainstTheFinger()
    {
        InputManager input = StartMenu();

        Input.SetTouches(new Vector2(640f, 360f));
        Player.Step();
        // The 30-pixel move is past the 20-pixel limit.
        Input.SetTouches(new Vector2(670f, 360f));
        Player.Step();
        Assert.True(input.IsSliding());
        Input.SetTouches(new Vector2(734f, 360f));
        Player.Step();

        // The slide counts only the last frame's move, 670 to 734, and not the move from where the
        // touch began at 640. Worked: 64 pixels times 10/720 is about 0.889 world units, with the
        // sign against the finger, so -0.889.
        Assert.Equal(-64f * 10f / 720f, input.GetSlide().x, 4);
    }

    [Fact]
    public void TwoTouchesAreAPinchOfTheirHalfDistanceChange()
    {
        InputManager input = StartMenu();

        Input.SetTouches(new Vector2(540f, 360f), new Vector2(740f, 360f));
        Player.Step();
        Assert.True(input.IsPinching());
        Input.SetTouches(new Vector2(500f, 360f), new Vector2(780f, 360f));
        Player.Step();

        // The touches go from 200 pixels apart to 280 pixels apart: a change of 80, and half of
        // that is 40.
        Assert.Equal(40f, input.GetPinch(), 4);
    }
}
