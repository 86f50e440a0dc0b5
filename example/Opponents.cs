// Level_7's opponents, on the ground (top at y = -3): a guard that stays and turns every 3 s at
// x = -13 (left of the team); the electrical box on the wall at x = 2.5 (the Thief's pliers, 2 s)
// that switches the security camera at (6.5, 2), whose cone meets the ground around x = 5.5..8.5;
// the repairer's home and door at x = 10 (it comes out to repair the box); a guard patrolling from
// x = 14 to 18. Level_3 has a scarecrow at x = 20 turning every 3 s. The guards see 4 units ahead,
// the scarecrow 2, the repairer 5 (its field 4). Guards, the repairer and their fields are on the
// layer "Guard": it meets the characters' layers and is in neither the camera's masks (characters;
// ground and walls) nor the lasers' (ground or walls).
using UnityEngine;

public static partial class Scenes
{
    static readonly bool s_Opponents = LevelPart(Opponents);

    // The characters' layers, Character1..4.
    const int CharacterMask = 0xF << LayerCharacter1;

    static void Opponents(string level)
    {
        // A scarecrow ends the level as soon as anyone is detected, so it stands where no guard
        // walks to arrest: on Level_3, right of the camera.
        if (level == "Level_3")
        {
            GameObject scarecrow = Kit.Node("Scarecrow", null, 20f, GroundTop + 0.8f);
            GameObject sprite = Kit.Node("ScarecrowSprite", scarecrow.transform);
            Kit.Sprite(sprite);
            Kit.Add<Light>(Kit.Node("Light", sprite.transform, 0.3f, 0.5f));
            Field(sprite.transform, "Field", 2f);
            Exclamation(scarecrow.transform);
            Kit.Add<ScarecrowControl>(sprite).m_WaitTime = 3f;
        }
        if (level != "Level_7")
            return;

        GuardControl stay = Guard("GuardStay", -13f);
        stay.m_AWait = 3f;

        ElectricalBox box = Switchboard<ElectricalBox>("ElectricalBox", "Box", 2.5f, 2f);
        SecurityCamera(6.5f, 2f, box.gameObject);
        RepairerAt(10f, box.transform.parent.gameObject);

        GuardControl patrol = Guard("GuardPatrol", 14f);
        patrol.m_IsPatroling = true;
        patrol.m_B = new Vector2(18f, GroundTop + 0.8f);
    }

    // A guard standing on the ground at x: the holder (body, box) and its sprite (GuardControl;
    // Animator whose "Neutralize", the donut eaten, ends in GuardControl.Sleep; the zzz; a light;
    // the field ahead), and the "!" above it.
    static GuardControl Guard(string name, float x)
    {
        GameObject holder = Kit.Node(name, null, x, GroundTop + 0.8f);
        holder.layer = LayerGuard;
        Kit.Add<Rigidbody2D>(holder);
        Kit.Box(holder, 0.8f, 1.6f);
        GameObject sprite = Kit.Node(name + "Sprite", holder.transform);
        sprite.layer = LayerGuard;
        Kit.Sprite(sprite);
        Kit.Add<Animator>(sprite).AddEvent("Neutralize", 1f, "Sleep");
        // The zzz plays on awake; GuardControl turns its emission off until the guard sleeps.
        Kit.Add<ParticleSystem>(Kit.Node("Zzz", sprite.transform, 0f, 1f)).Play();
        Kit.Add<Light>(Kit.Node("Light", sprite.transform, 0.3f, 0.5f));
        Field(sprite.transform, "Field", 4f);
        Exclamation(holder.transform);
        return Kit.Add<GuardControl>(sprite);
    }

    // A detection field of that length in front of its owner (the owner flips it when it turns).
    static void Field(Transform owner, string name, float length)
    {
        GameObject field = Kit.Node(name, owner, 0.25f + length / 2f, 0f);
        field.layer = LayerGuard;
        Kit.Box(field, length, 1.6f).isTrigger = true;
        Kit.Add<GuardDetection>(field);
    }

    static void Exclamation(Transform holder)
    {
        GameObject point = Kit.Node("ExclamationPointParent", holder, 0f, 1.4f);
        Kit.Sprite(point);
        Kit.Add<Animator>(point);
        Kit.Add<ExclamationPoint>(point);
    }

    // The camera looks down at its two markers; its cone (m_Field) is a mesh in world units, so the
    // holder stays at the origin. It turns between 0 and 10 degrees, and the controller switches it.
    static void SecurityCamera(float x, float y, GameObject controller)
    {
        GameObject holder = Kit.Node("SecurityCamera");
        GameObject target = Kit.Node("Camera", holder.transform, x, y);
        Kit.Sprite(target);
        Kit.Node("R", target.transform, 1.2f, -6f);
        Kit.Node("L", target.transform, -1.2f, -6f);
        GameObject field = Kit.Node("Field", holder.transform);
        Kit.Add<MeshFilter>(field);
        Kit.Sprite(field);
        CameraDetection camera = Kit.Add<CameraDetection>(target);
        camera.m_Field = field;
        camera.m_PlayerMask = CharacterMask;
        camera.m_GroundMask = (1 << LayerGround) | (1 << LayerWall);
        camera.m_IsRotating = true;
        camera.m_MaxAngle = 10f;
        camera.m_ControllerGameObject = controller;
    }

    // The repairer waits hidden behind its door at home (the holder's parent); it walks to the box
    // when the box is cut (its path: the lifts or stairs on the way, then the box), at 2 units a
    // second, and sees 5 units ahead (characters, walls). Its Animator's "PickUp", the donut eaten,
    // ends in Repairer.Sleep.
    static void RepairerAt(float x, params GameObject[] path)
    {
        GameObject home = Kit.Node("RepairerHome", null, x, GroundTop + 0.8f);
        GameObject door = Kit.Node("RepairerDoor", home.transform, 0f, 0.2f, 1f);
        Kit.Quad(door);
        Kit.Sprite(door);
        GameObject holder = Kit.Node("RepairerHolder", home.transform);
        GameObject sprite = Kit.Node("Repairer", holder.transform);
        sprite.tag = "Repairer";
        sprite.layer = LayerGuard;
        Kit.Sprite(sprite);
        Kit.Add<Rigidbody2D>(sprite).isKinematic = true;
        Kit.Box(sprite, 0.8f, 1.6f).isTrigger = true;
        Kit.Add<Animator>(sprite).AddEvent("PickUp", 1f, "Sleep");
        Field(sprite.transform, "DetectionLimits", 4f);
        Kit.Add<ParticleSystem>(Kit.Node("Zzz", holder.transform, 0f, 1f)).Play();
        Exclamation(holder.transform);
        Repairer repairer = Kit.Add<Repairer>(sprite);
        repairer.m_Door = Kit.Add<RepairerDoor>(door);
        repairer.m_PathA = path;
        repairer.m_PathB = repairer.m_PathC = repairer.m_PathD = repairer.m_PathE = new GameObject[0];
        repairer.m_Mask = CharacterMask | (1 << LayerWall);
        repairer.m_DetectionDistance = 5f;
        repairer.m_Speed = 2f;
    }
}
