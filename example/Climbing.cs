// Level_Arcade, right of the safe: the Chacker's laser gate and climbing wall (J24), both in the
// first view. The gate (x 1.8 to 4.2): a laser zone from the ground up to y = -0.8, under a frame
// that hangs above the characters' heads (posts from y = -1.1, a bar at the top) with a horizontal
// beam from post to post and a vertical one from the bar down to the ground. The wall (x 5.5 to
// 6.5, up to y = 1) blocks the ground; a window in it at y = 0.2. Its climbing set on the left face
// has a ground anchor at its foot (x 5) and a pair that waits for the window to be opened: Anchor A
// by the window and Anchor B behind the wall (x 7).
using UnityEngine;

public static partial class Scenes
{
    static readonly bool s_Climbing = LevelPart(Climbing);

    // A character holder's centre, standing on the ground.
    const float StandingY = GroundTop + 0.8f;

    static void Climbing(string level)
    {
        if (level != "Level_Arcade")
            return;
        LaserGate(3f, 2.4f);
        ClimbingWall(6f, 0.2f);
    }

    static void LaserGate(float x, float width)
    {
        Transform gate = Kit.Node("LaserGate", null, x).transform;
        GameObject zone = Kit.Node("LaserZone", gate, 0f, GroundTop + 1.1f);
        Kit.Box(zone, width, 2.2f).isTrigger = true;
        Kit.Add<LaserZone>(zone);

        WallBox("PostL", gate, -width / 2f, 0.2f, 0.3f, 2.6f, LayerWall);
        WallBox("PostR", gate, width / 2f, 0.2f, 0.3f, 2.6f, LayerWall);
        GameObject bar = WallBox("Bar", gate, 0f, 1.65f, width + 0.3f, 0.3f, LayerWall);
        LaserLight light = Kit.Add<LaserLight>(bar);
        light.m_ActiveMaterial = new Material { name = "Laser_Active" };
        light.m_InactiveMaterial = new Material { name = "Laser_Inactive" };

        Beam<LaserCreator>("BeamH", gate, -width / 2f + 0.2f, -0.9f, 0f).m_WallMask = 1 << LayerWall;
        LaserCreatorVertical down = Beam<LaserCreatorVertical>("BeamV", gate, 0f, 1.45f, -90f);
        down.m_WallMask = 1 << LayerGround;
        down.m_FacingUp = false;
    }

    // A solid box of that size (and sprite) on that layer.
    static GameObject WallBox(string name, Transform parent, float x, float y, float width, float height, int layer)
    {
        GameObject block = Kit.Node(name, parent, x, y);
        block.layer = layer;
        Kit.Box(block, width, height);
        Kit.Sprite(block);
        return block;
    }

    // A beam turned by angle, its ends LBeam and RBeam one unit apart along its x; the script
    // stretches it from LBeam to the first wall of its mask.
    static T Beam<T>(string name, Transform parent, float x, float y, float angle) where T : MonoBehaviour
    {
        GameObject beam = Kit.Node(name, parent, x, y);
        beam.transform.localRotation = Quaternion.Euler(0f, 0f, angle);
        Kit.Sprite(beam);
        Kit.Node("LBeam", beam.transform);
        Kit.Node("RBeam", beam.transform, 1f, 0f);
        return Kit.Add<T>(beam);
    }

    // The wall at x, up to y = 1, with a window (x, y) in its face. Its climbing set on the left face
    // goes from standing on the ground up to the window: the ground anchor at its foot (climbing
    // down there ends beside it), and the pair that the window keeps off until it is opened:
    // Anchor A by the window (ends the climb behind the wall, at B) and Anchor B behind the wall,
    // on the ground (starts the climb back at A).
    static void ClimbingWall(float x, float y)
    {
        WallBox("ClimbingWall", null, x, (GroundTop + 1f) / 2f, 1f, 1f - GroundTop, LayerWall);
        Window window = Placed<Window>("Window", "Window", null, x, y, 1f);
        window.m_TimerMax = 1f;
        window.gameObject.layer = LayerWall;
        Kit.Quad(window.gameObject);
        Kit.Box(window.gameObject, 0.4f, 1f);
        Transform holder = window.transform.parent;
        Kit.Add<ParticleSystem>(Kit.Node("Smoke", holder));
        DoorLight light = Kit.Add<DoorLight>(Kit.Node("Door_Light", holder, 0f, 0.7f));
        Kit.Sprite(light.gameObject);
        light.m_ClosedMaterial = new Material { name = "Door_Light_Closed" };
        light.m_OpenMaterial = new Material { name = "Door_Light_Open" };

        Transform set = Kit.Node("ClimbingSet", null, x - 1f).transform;
        Kit.Add<ChackerAnchorSet>(set.gameObject).m_FacingRight = true;
        Kit.Node("HeightMin", set, 0f, StandingY);
        Kit.Node("HeightMax", set, 0f, y);
        Anchor<ChackerAnchorGround>("Foot", set, x - 1f, StandingY, x - 1.6f, StandingY, 0.6f);

        Transform pair = Kit.Node("Sill", set).transform;
        Kit.Add<ChackerAnchorPair>(pair.gameObject).m_Obstacle = window;
        ChackerAnchor a = Anchor<ChackerAnchor>("Anchor A", pair, x - 1f, y, x - 1.6f, StandingY, 0.4f);
        ChackerAnchor b = Anchor<ChackerAnchor>("Anchor B", pair, x + 1f, StandingY, x + 1f, StandingY, 0.6f);
        a.m_Anchor = b;
        b.m_Anchor = a;
    }

    // An anchor at (x, y) under parent with its Ending Zone at (endX, endY); one second to hook on
    // or off.
    static T Anchor<T>(string name, Transform parent, float x, float y, float endX, float endY, float radius) where T : InteractiveObject
    {
        T anchor = Placed<T>(name, "Anchor", parent, x, y, radius);
        Kit.Node("Ending Zone", anchor.transform.parent, endX - x, endY - y);
        anchor.m_TimerMax = 1f;
        return anchor;
    }

    // An interactive holder at (x, y) under parent (the object, its trigger, ActionIcon/Icon).
    static T Placed<T>(string holderName, string name, Transform parent, float x, float y, float radius) where T : InteractiveObject
    {
        T target = Interactive<T>(holderName, name, x, y, radius);
        Transform holder = target.transform.parent;
        holder.SetParent(parent, true);
        return target;
    }
}
