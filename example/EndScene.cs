// The end cinematic scene "Cinematique_End": its pages turn on taps, then "Main Menu".
using UnityEngine;

public static partial class Scenes
{
    static void CinematicEnd()
    {
        MainCamera(5f);
        Input();
        Cinematic cinematic = Pages("Cinematic", 3);
        Kit.Add<Cinematic_End>(Kit.Node("Cinematic_End")).m_Cinematic = cinematic;
    }
}
