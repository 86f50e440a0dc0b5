// Level_10's doors, windows and walls (J19, J20). On the right of the safe: a simple door (x 2.5),
// an electrical box (x 6) and the remote door it controls (x 7.5), an optical door (x 11); on the
// left of the characters: a window (x -9), a breakable wall (x -12) and a plain wall (x -14.3).
// Each blocks the ground with a box collider (layer Wall) that its script turns off when it opens
// or falls, and finds its siblings under its holder: the door light(s) and the smoke.
using UnityEngine;

public static partial class Scenes
{
    static readonly bool s_Doors = LevelPart(Doors);

    static void Doors(string level)
    {
        if (level != "Level_10")
            return;
        Door_Simple simple = Barrier<Door_Simple>("DoorSimple", "Door_Simple", 2.5f, 0.5f, 2f);
        simple.m_TimerMax = 1f;
        Lamp(simple, "Door_Light", 0f);

        ElectricalBox box = Interactive<ElectricalBox>("ElectricalBox", "Box", 6f, GroundTop + 1f, 0.8f);
        box.m_TimerMax = 1f;
        Door_Remote remote = Barrier<Door_Remote>("DoorRemote", "Door_Remote", 7.5f, 0.5f, 2f);
        remote.m_ControllerGameObject = box.gameObject;
        Kit.Quad(Lamp(remote, "Door_Light", 0f).gameObject);

        DoorOptical optical = Barrier<DoorOptical>("DoorOptical", "Door_Optical", 11f, 0.5f, 2f);
        optical.m_TimerMax = 1f;
        Lamp(optical, "Door_Light_Left", -0.4f);
        Lamp(optical, "Door_Light_Right", 0.4f);

        Window window = Barrier<Window>("Window", "Window", -9f, 0.4f, 2f);
        window.m_TimerMax = 1f;
        Lamp(window, "Door_Light", 0f);

        Barrier<Wall_Breakable>("WallBreakable", "Wall_Breakable", -12f, 0.6f, 2f).m_TimerMax = 1f;
        Barrier<Wall_Plain>("WallPlain", "Wall_Plain", -14.3f, 0.6f, 2f);
    }

    // An interactive object standing on the ground: a quad with a blocking box of that size (the
    // circle trigger around it finds the characters), on layer Wall, and its sibling Smoke.
    static T Barrier<T>(string holderName, string name, float x, float width, float height) where T : InteractiveObject
    {
        T barrier = Interactive<T>(holderName, name, x, GroundTop + height * 0.5f, 1f);
        barrier.gameObject.layer = LayerWall;
        Kit.Quad(barrier.gameObject);
        Kit.Box(barrier.gameObject, width, height);
        Kit.Add<ParticleSystem>(Kit.Node("Smoke", barrier.transform.parent));
        return barrier;
    }

    // A light above the object: the closed material while locked, the open one once unlocked; the
    // simple and optical doors and the window also hide it while they stand open.
    static DoorLight Lamp(InteractiveObject owner, string name, float x)
    {
        GameObject go = Kit.Node(name, owner.transform.parent, x, 1.2f);
        Kit.Sprite(go);
        DoorLight light = Kit.Add<DoorLight>(go);
        light.m_ClosedMaterial = new Material { name = "Door_Light_Closed" };
        light.m_OpenMaterial = new Material { name = "Door_Light_Open" };
        return light;
    }
}
