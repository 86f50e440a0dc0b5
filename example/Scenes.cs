// The scenes of the build, in the build's order (Application.LoadLevel(int) counts in it), and the
// project's layer names.
using UnityEngine;

public static partial class Scenes
{
    public static readonly string[] Levels = { "Level_1", "Level_2", "Level_3", "Level_4", "Level_5", "Level_6", "Level_7", "Level_8", "Level_9", "Level_10", "Level_Arcade" };

    public static void Register()
    {
        Layers();
        Player.RegisterScene("Intro", Intro);
        Player.RegisterScene("Main Menu", MainMenu);
        foreach (string level in Levels)
            Player.RegisterScene(level, () => Level(level));
        Player.RegisterScene("Cinematique_End", CinematicEnd);
    }

    // The Main Camera every scene has: orthographic, tagged MainCamera.
    public static Camera MainCamera(float size)
    {
        GameObject go = Kit.Node("Main Camera", null, 0f, 0f, -10f);
        go.tag = "MainCamera";
        Camera camera = go.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = size;
        return camera;
    }

    // The InputManager with its inspector values: a tap is shorter than 0.2 s and moves less
    // than 20 pixels.
    public static InputManager Input()
    {
        InputManager input = Kit.Node("InputManager").AddComponent<InputManager>();
        input.m_ContactTimeDelay = 0.2f;
        input.m_ContactDistanceForSliding = 20f;
        return input;
    }
}
