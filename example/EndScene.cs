// The end cinematic scene "Cinematique_End".
using UnityEngine;

public static partial class Scenes
{
    static void CinematicEnd()
    {
        MainCamera(5f);
    }
}
