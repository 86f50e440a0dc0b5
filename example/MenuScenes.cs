// The menu scenes: "Intro" and "Main Menu".
using UnityEngine;

public static partial class Scenes
{
    static void Intro()
    {
        MainCamera(5f);
    }

    static void MainMenu()
    {
        MainCamera(5f);
    }
}
