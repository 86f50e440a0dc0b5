// Level_9's floors and vehicles (J22, J23). A floor above the ground, from x = 1 to 9.5 with its
// top at y = 2 (the height the trampoline's bounce reaches), is reached by a pair of stairs (ground
// x = 1.5, floor x = 2.5), the two lifts of "Lifts" (ground x = 10, floor x = 8) and the trampoline
// (ground x = 12, bouncing left onto the floor). Beyond it, under the open sky, the helicopter
// (x = 14.5) and the drilling machine (x = 20.5, two paths under the ground, out at x = 16.5 and
// 24.5) appear when they are bought. On the floor, an electrical box (x = 6.5) that the Thief cuts
// with the pliers; its repairer, at home on the ground at x = 22, rides the lifts up to it and back.
using UnityEngine;

public static partial class Scenes
{
    public const float FloorTop = 2f;

    static readonly bool s_Floors = LevelPart(Floors);

    static void Floors(string level)
    {
        if (level != "Level_9")
            return;
        GameObject floor = Kit.Node("Floor1", null, 5.25f, FloorTop - 0.2f);
        floor.tag = "Ground";
        floor.layer = LayerGround;
        Kit.Box(floor, 8.5f, 0.4f);
        Kit.Sprite(floor);

        Transform stairs = Kit.Node("Stairs").transform;
        Kit.Add<StairsGroup>(stairs.gameObject);
        FloorDoor<Stairs>(stairs, "Stairs0", "Door", 1.5f, GroundTop);
        FloorDoor<Stairs>(stairs, "Stairs1", "Door", 2.5f, FloorTop);

        Transform lifts = Kit.Node("Lifts").transform;
        Kit.Add<LiftGroup>(lifts.gameObject);
        LiftClip(FloorDoor<Lift>(lifts, "Lift0", "Lift", 10f, GroundTop));
        LiftClip(FloorDoor<Lift>(lifts, "Lift1", "Lift", 8f, FloorTop));
        UpstairsBox(lifts);

        Trampoline_Bottom trampoline = Interactive<Trampoline_Bottom>("TrampolineSpot", "Trampoline_Bottom", 12f, GroundTop + 0.3f, 0.8f);
        trampoline.m_TimerMax = 2f;
        trampoline.m_BounceToTheLeft = true;
        GameObject bed = Kit.Node("Trampoline", trampoline.transform, 0f, 0.2f);
        Kit.Sprite(bed);
        Kit.Add<Animation>(bed).AddClip("Trampoline", 0.5f);
        RaiseIcon(trampoline.transform.parent, 2f);

        HelicopterPad();
        DrillingSite();
    }

    // A door standing on a floor: the holder 1.9 above the floor's top (the scripts put a character
    // 0.55 of the door's height lower, on its feet there), the door (a 1.2 x 2 quad with its
    // trigger) down on the floor, and the ActionIcon just above the door.
    static T FloorDoor<T>(Transform group, string holderName, string name, float x, float floorTop) where T : InteractiveObject
    {
        T door = Interactive<T>(holderName, name, x, floorTop + 1.9f, 0.5f);
        Transform holder = door.transform.parent;
        holder.parent = group;
        door.transform.localPosition = new Vector3(0f, -0.9f, 0f);
        door.transform.localScale = new Vector3(1.2f, 2f, 1f);
        Kit.Quad(door.gameObject);
        RaiseIcon(holder, 0.9f);
        return door;
    }

    // The box on the wall of the floor (1 s with the pliers), and its repairer's path: the ground
    // lift, the floor lift, the box.
    static void UpstairsBox(Transform lifts)
    {
        ElectricalBox box = Switchboard<ElectricalBox>("ElectricalBox", "Box", 6.5f, 1f);
        box.transform.parent.Translate(0f, FloorTop - GroundTop, 0f);
        RepairerAt(22f, lifts.GetChild(0).gameObject, lifts.GetChild(1).gameObject, box.transform.parent.gameObject);
    }

    // The ActionIcon at that height over its holder.
    static void RaiseIcon(Transform holder, float y)
    {
        Transform icon = holder.FindChild("ActionIcon");
        icon.localPosition = new Vector3(0f, y, 0f);
    }

    // The lift's clip (1 s): the door opens (frames 3 to 0), the occupant goes in or out at 0.5 s,
    // the door closes (frames 1 to 4); frame 3 at 0.9 s, past 80% of the clip, ends the ride.
    static void LiftClip(Lift lift)
    {
        AnimationState clip = Kit.Add<Animation>(lift.gameObject).AddClip("Lift", 1f);
        float[] times = { 0f, 0.1f, 0.2f, 0.3f, 0.6f, 0.7f, 0.9f, 1f };
        int[] frames = { 3, 2, 1, 0, 1, 2, 3, 4 };
        for (int i = 0; i < times.Length; i++)
            clip.AddEvent(times[i], "UpdateAnimation", frames[i]);
        clip.AddEvent(0.5f, "ChangeCharacterDepth");
        clip.AddEvent(0.5f, "TeleportRepairer");
    }

    // The helicopter on the ground: the body (2.4 x 1.2) and its Center at the holder, where the
    // character boards and is dropped; the ActionIcon less than 2 above the Center, so a tap on it
    // is the drop. It climbs to 3 and flies at 5 units a second.
    static void HelicopterPad()
    {
        Helicopter helicopter = Interactive<Helicopter>("Helicopter", "Body", 14.5f, GroundTop + 0.8f, 0.5f);
        helicopter.transform.localPosition = new Vector3(0f, -0.2f, 0f);
        helicopter.transform.localScale = new Vector3(2.4f, 1.2f, 1f);
        helicopter.m_TimerMax = 1f;
        helicopter.m_MaxHeight = 3f;
        helicopter.m_MaxSpeed = 10f;
        Kit.Add<Animator>(helicopter.gameObject);
        Transform holder = helicopter.transform.parent;
        Kit.Node("Center", holder);
        RaiseIcon(holder, 0.8f);
    }

    // The drilling machine, nose down, with its smoke; the ground it drills (a mask of 0.1 units a
    // pixel under x = 14..25) and two U-shaped paths under the ground, each ending in a tappable
    // zone where the Engineer comes out.
    static void DrillingSite()
    {
        DrillingMachine machine = Interactive<DrillingMachine>("DrillingMachine", "Machine", 20.5f, GroundTop + 0.8f, 0.4f);
        machine.m_TimerMax = 2f;
        machine.transform.localScale = new Vector3(2f, 1f, 1f);
        machine.transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
        Kit.Add<Animator>(machine.gameObject);
        Kit.Add<ParticleSystem>(Kit.Node("Smoke", machine.transform));
        Transform holder = machine.transform.parent;
        RaiseIcon(holder, 2f);

        GameObject ground = Kit.Node("DrilledGround", holder, -1f, -1.8f);
        ground.transform.localScale = new Vector3(11f, 2f, 1f);
        Kit.Sprite(ground).sharedMaterial.SetTexture("_Mask", new Texture2D(110, 20));

        Transform paths = Kit.Node("Paths", holder).transform;
        DrillingPath(paths, 0, new Vector2(2f, -2.6f), new Vector2(4f, 0f));
        DrillingPath(paths, 1, new Vector2(-2f, -2.6f), new Vector2(-4f, 0f));
    }

    // Path0..n from the machine: its nodes (local to the machine), the last one holding the EndZone
    // and the EndPosition on the ground; the highlight's Animator and the mesh the script builds.
    static void DrillingPath(Transform paths, int index, params Vector2[] nodes)
    {
        GameObject path = Kit.Node("Path" + index, paths);
        Kit.Add<Animator>(path);
        GameObject mesh = Kit.Node("PathMesh", path.transform);
        mesh.AddComponent<MeshFilter>();
        Kit.Sprite(mesh);
        Transform node = null;
        for (int i = 0; i < nodes.Length; i++)
            node = Kit.Node("Node" + i, path.transform, nodes[i].x, nodes[i].y).transform;
        GameObject zone = Kit.Node("EndZone", node);
        BoxCollider2D box = Kit.Box(zone, 1.5f, 1.5f);
        box.isTrigger = true;
        Kit.Sprite(zone);
        Kit.Node("EndPosition", zone.transform);
    }
}
