// Controllers and the other exits (J21, J28), near the characters so that the walks stay short
// (only the doors and the wall block the ground, all right of the safe):
// - Level_3: an electrical box (x -2) that the Thief cuts with the pliers; it unlocks the remote
//   door (x 2) and switches off the camera (x 4.5, y 3) that watches the ground behind the door;
//   the bonus (x -9) left of the characters.
// - Level_4: the base safe is replaced by Safer_Level4 (x 0), which never wins by itself; the van
//   (x 2.5) drives away along its Path and wins.
// - Level_5: a plain wall (x 2.5) that the Engineer blows from the safe (the alarm), then the van
//   (x 4.5) that the safe's opener must reach.
// - Level_6: a switch (x -2) that unlocks the remote door (x 2) for 5 s; the tunnel (x 3.5) behind
//   it.
// - Level_8: the airport computer (x -2) turns the light (x 1, y 2) green, drops the bird cage's
//   money bag (x 6, y 3) and readies the plane (x 3), which flies away along its Path and wins.
// - Level_Arcade, left of the characters: a computer (x -8.5) that the Chacker hacks to unlock the
//   remote door (x -11).
using UnityEngine;

public static partial class Scenes
{
    static readonly bool s_Controllers = LevelPart(Controllers);

    static void Controllers(string level)
    {
        switch (level)
        {
            case "Level_3":
                ElectricalBox box = Switchboard<ElectricalBox>("ElectricalBox", "Box", -2f, 1f);
                ControlledDoor("DoorRemote", 2f, box.gameObject);
                WatchCamera("Camera", 4.5f, 3f, box.gameObject);
                Bonus(-9f, 100);
                break;
            case "Level_4":
                GameObject.Find("Safe").SetActive(false);
                Safer_Level4 safer = Interactive<Safer_Level4>("SafeLevel4", "Safer_Level4", 0f, GroundTop + 0.5f, 1.2f);
                safer.m_Money = 80;
                safer.m_TimerMax = 2f;
                VanLevelEnder van = Interactive<VanLevelEnder>("VanLevelEnder", "Van", 2.5f, GroundTop + 0.8f, 1.2f);
                van.m_TimerMax = 1f;
                Route(van, new Vector2(3f, 0f), new Vector2(6f, 1f), new Vector2(9f, 2f));
                break;
            case "Level_5":
                Wall_Plain wall = Interactive<Wall_Plain>("WallPlain", "Wall_Plain", 2.5f, GroundTop + 1.25f, 2.6f);
                wall.gameObject.layer = LayerWall;
                Kit.Box(wall.gameObject, 0.6f, 2.5f);
                Kit.Add<ParticleSystem>(Kit.Node("Smoke", wall.transform.parent));
                Exit<Van>("Van", 4.5f, 1.5f);
                break;
            case "Level_6":
                Switch button = Switchboard<Switch>("Switch", "Switch", -2f, 0.5f);
                button.m_TimerDuration = 5f;
                Kit.Text(Kit.Node("Time", button.transform.parent.FindChild("ActionIcon")));
                ControlledDoor("DoorRemote", 2f, button.gameObject);
                Exit<TunnelEscape>("Tunnel", 3.5f, 1f);
                break;
            case "Level_8":
                AirportComputer computer = Switchboard<AirportComputer>("AirportComputer", "AirportComputer", -2f, 1f);
                AirportLight light = Interactive<AirportLight>("AirportLight", "Light", 1f, 2f, 0.3f);
                Kit.Quad(light.gameObject);
                light.m_ControllerGameObject = computer.gameObject;
                Plane plane = Interactive<Plane>("Plane", "Plane", 3f, GroundTop + 1f, 1.2f);
                plane.m_IsActive = false;
                plane.m_TimerMax = 1f;
                plane.m_ControllerGameObject = computer.gameObject;
                Route(plane, new Vector2(6f, 0f), new Vector2(12f, 4f), new Vector2(18f, 10f));
                GameObject cage = Kit.Node("Cage", Kit.Node("BirdCage", null, 6f, 3f).transform);
                Kit.Sprite(cage);
                GameObject bag = Kit.Node("MoneyBag", cage.transform, 0f, -0.5f);
                Kit.Sprite(bag);
                Kit.Box(bag, 0.5f, 0.5f);
                Kit.Add<Rigidbody2D>(bag).isKinematic = true;
                Kit.Add<BirdCage>(cage).m_ControllerGameObject = computer.gameObject;
                break;
            case "Level_Arcade":
                Computer hacked = Switchboard<Computer>("Computer", "Computer", -8.5f, 1f);
                ControlledDoor("DoorComputer", -11f, hacked.gameObject);
                break;
        }
    }

    // A controller on the wall at that x (1 above the ground), used for that long; its renderer
    // shows the on or off material.
    static T Switchboard<T>(string holderName, string name, float x, float timer) where T : Controller
    {
        T controller = Interactive<T>(holderName, name, x, GroundTop + 1f, 0.8f);
        controller.m_TimerMax = timer;
        controller.m_MaterialOn = new Material { name = name + "_On" };
        controller.m_MaterialOff = new Material { name = name + "_Off" };
        return controller;
    }

    // A remote door on the ground, locked until its controller toggles it: a quad blocking with a
    // box (0.4 x 2.5, layer Wall) inside its circle trigger, the sibling Door_Light (a quad with its
    // DoorLight: red while locked, green once unlocked) and the sibling Smoke.
    static Door_Remote ControlledDoor(string holderName, float x, GameObject controller)
    {
        Door_Remote door = Interactive<Door_Remote>(holderName, "Door_Remote", x, GroundTop + 1.25f, 1.2f);
        door.gameObject.layer = LayerWall;
        Kit.Quad(door.gameObject);
        Kit.Box(door.gameObject, 0.4f, 2.5f);
        door.m_ControllerGameObject = controller;
        GameObject lamp = Kit.Node("Door_Light", door.transform.parent, 0f, 1.5f);
        Kit.Quad(lamp);
        Kit.Sprite(lamp);
        DoorLight light = Kit.Add<DoorLight>(lamp);
        light.m_ClosedMaterial = new Material { name = "Door_Light_Closed" };
        light.m_OpenMaterial = new Material { name = "Door_Light_Open" };
        Kit.Add<ParticleSystem>(Kit.Node("Smoke", door.transform.parent));
        return door;
    }

    // A security camera at (x, y) looking down at the ground 1.5 on each side of x (markers R and
    // L), its cone drawn by the Field; it sees the characters' layers.
    static CameraDetection WatchCamera(string name, float x, float y, GameObject controller)
    {
        GameObject go = Kit.Node("CameraDetection", Kit.Node(name, null, x, y).transform);
        Kit.Sprite(go);
        float down = GroundTop - 0.5f - y;
        Kit.Node("R", go.transform, 1.5f, down);
        Kit.Node("L", go.transform, -1.5f, down);
        GameObject field = Kit.Node("Field", go.transform.parent);
        field.AddComponent<MeshFilter>();
        Kit.Sprite(field);
        CameraDetection camera = Kit.Add<CameraDetection>(go);
        camera.m_Field = field;
        camera.m_PlayerMask = 0xF << LayerCharacter1;
        camera.m_GroundMask = 1 << LayerGround;
        camera.m_ControllerGameObject = controller;
        return camera;
    }

    static BonusItem Bonus(float x, int money)
    {
        BonusItem bonus = Interactive<BonusItem>("Bonus", "BonusItem", x, GroundTop + 0.4f, 0.8f);
        bonus.m_Money = money;
        bonus.m_TimerMax = 1f;
        return bonus;
    }

    // The sibling Path of a vehicle: Node0 where it stands, then the given offsets from there.
    static void Route(Component vehicle, params Vector2[] offsets)
    {
        Transform path = Kit.Node("Path", vehicle.transform.parent).transform;
        Kit.Node("Node0", path, vehicle.transform.localPosition.x, vehicle.transform.localPosition.y);
        for (int i = 0; i < offsets.Length; i++)
            Kit.Node("Node" + (i + 1), path, offsets[i].x, offsets[i].y);
    }

    // An exit the characters walk into: a holder at x on the ground with the object of the same
    // name (sprite, trigger box of that width, script).
    static T Exit<T>(string name, float x, float width) where T : Component
    {
        GameObject exit = Kit.Node(name, Kit.Node(name, null, x, GroundTop + 0.8f).transform);
        Kit.Sprite(exit);
        Kit.Box(exit, width, 1.6f).isTrigger = true;
        return Kit.Add<T>(exit);
    }
}
