// The level scenes "Level_1".."Level_10" and "Level_Arcade": one layout; the level's budget, tools
// and characters come from Core.
using UnityEngine;

public static partial class Scenes
{
    static void Level(string name)
    {
        MainCamera(5f);
    }
}
