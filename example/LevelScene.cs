// The level scenes "Level_1".."Level_10" and "Level_Arcade": one layout; the level's budget, tools
// and characters come from Core. The world: the ground's top at y = -3 from x = -15 to 25 (the
// scene bounds go from (-15, -5) to (25, 12)), the four characters at x = -7..-4 and the safe at
// x = 0, all in the first view (the camera starts at (0, 0)); the ground beyond x = 2 and
// everything above it are free for the objects that other partial files place (LevelPart). The
// screens wait outside the bounds until the camera goes to them (LevelScreens.cs). Level_1 also
// has the tutorial's cinematic and dialog.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    public const float GroundTop = -3f;

    // The project's layers (the tag manager's table).
    public const int LayerCharacter1 = 8, LayerGuardMixte = 12, LayerGuard = 13, LayerGround = 14, LayerWall = 15;

    // Every name the scripts give SoundManager.Play/Stop/IsPlaying; the loops are the "Boucle" and
    // "Loop" ones.
    static readonly string[] SoundNames = { "Sound_Alarm", "Sound_Berlin_Wall_Fall", "Sound_Boucle_Boing_Ready",
        "Sound_Boucle_Deplacement_Foreuse", "Sound_Boucle_Helicoptere", "Sound_Cameleon_Disguise", "Sound_Chacker_Hacking",
        "Sound_Chacker_Opening_Window", "Sound_Computer_Hacked", "Sound_Cutting_Electrical_Box", "Sound_Decollage_Boing",
        "Sound_Decollage_Helico", "Sound_Demarrage_Foreuse", "Sound_Demarrage_Van", "Sound_Detected_By_Guard",
        "Sound_DoorOptical_Opened", "Sound_DoorOptical_Scanning", "Sound_Door_Closing", "Sound_Door_Opening",
        "Sound_Electric_Door", "Sound_Explosion", "Sound_Forage", "Sound_Guard_Eating", "Sound_Guard_Sleeping",
        "Sound_Landing", "Sound_Lockpicking_End", "Sound_Lockpicking_Loop", "Sound_Loose", "Sound_Percage",
        "Sound_Police_Incoming", "Sound_Repairer_Repairing", "Sound_Trampoline", "Sound_Trampoline_Setup", "Sound_Win" };

    // What other partial files add to every level, each through a field of its own, e.g.
    //   static readonly bool s_Doors = LevelPart(Doors);   with   static void Doors(string level) { ... }
    static List<Action<string>> s_LevelParts;

    static bool LevelPart(Action<string> place)
    {
        (s_LevelParts = s_LevelParts ?? new List<Action<string>>()).Add(place);
        return true;
    }

    // Character1..4 are the characters' own layers (CharacterLightTransition tells them apart by
    // layer); characters walk through each other.
    static void Layers()
    {
        string[] names = { "Character1", "Character2", "Character3", "Character4", "GuardMixte", "Guard", "Ground", "Wall" };
        for (int i = 0; i < names.Length; i++)
            LayerMask.SetLayerName(LayerCharacter1 + i, names[i]);
        for (int a = LayerCharacter1; a < LayerCharacter1 + 4; a++)
            for (int b = a + 1; b < LayerCharacter1 + 4; b++)
                Physics2D.IgnoreLayerCollision(a, b);
    }

    static void Level(string name)
    {
        Camera camera = MainCamera(5f);
        GameObject bounds = Kit.Node("SceneBounds");
        Kit.Node("Min", bounds.transform, -15f, -5f);
        Kit.Node("Max", bounds.transform, 25f, 12f);

        // Fast forward runs at 2 x 50; the alarm leaves 10 s (both the scripts' defaults).
        GameManager game = Kit.Add<GameManager>(Kit.Node("GameManager"));
        game.m_InertiaStrength = 0.8f;
        game.m_RemainingSlideMinimum = 0.01f;
        Input();
        CameraManager cameraManager = Kit.Add<CameraManager>(Kit.Node("CameraManager"));
        cameraManager.m_SceneBounds = bounds;
        cameraManager.m_CameraMinimumSize = 2.5f;
        cameraManager.m_ZoomIntensity = 0.002f;
        Kit.Add<InteractionManager>(Kit.Node("InteractionManager"));
        Sounds();

        GameObject reperage = Kit.Node("Reperage");
        Kit.Add<ReperagePopup>(reperage);
        Kit.Sprite(reperage);
        Hud();
        Preparation();
        LevelEnd();
        GameObject fastForwardLock = Kit.Node("FastForwardLock", camera.transform, -7.9f, -3f, 10f);
        Kit.Sprite(fastForwardLock);
        Kit.Add<FastForwardLock>(fastForwardLock);
        Kit.Add<HardwareButtons>(Kit.Node("HardwareButtons"));

        GameObject ground = Kit.Node("Ground", null, 5f, GroundTop - 1f);
        ground.tag = "Ground";
        ground.layer = LayerGround;
        Kit.Box(ground, 40f, 2f);
        Kit.Sprite(ground);

        Hero<Thief, CharacterControl>("Thief", 0, -7f);
        Hero<Engineer, CharacterControl>("Engineer", 1, -6f);
        GameObject cameleon = Hero<Cameleon, CharacterControl>("Cameleon", 2, -5f);
        Hero<Chacker, ChackerControl>("Chacker", 3, -4f);
        Disguise(cameleon);

        Safer safer = Interactive<Safer>("Safe", "Safer", 0f, GroundTop + 0.5f, 1.2f);
        safer.m_Money = 50;
        safer.m_TimerMax = 2f;

        if (s_LevelParts != null)
        {
            foreach (Action<string> place in s_LevelParts)
                place(name);
        }

        if (name == "Level_1")
        {
            game.m_Cinematic = Pages("Cinematic", 2);
            Dialog dialog = Kit.Add<Dialog>(Kit.Node("Dialog"));
            Transform text = Kit.Node("Text", dialog.transform).transform;
            for (int i = 1; i <= 3; i++)
                Kit.Text(Kit.Node("Text" + i, text, 0f, 1f - 0.5f * i));
            dialog.m_Sentences = new[] { "Voici la cabane.", "Choisis ton equipe et tes outils.",
                "Touche la loupe pour preparer le casse.", "Le coffre est la !" };
            dialog.m_HighlightSentence1 = 4;
            dialog.m_HighlightObject1 = safer.transform.parent.gameObject;
            game.m_DialogCurrent = dialog;
        }
    }

    static void Sounds()
    {
        Transform sounds = Kit.Node("SoundManager").transform;
        SoundManager manager = Kit.Add<SoundManager>(sounds.gameObject);
        manager.m_Music = Kit.Sound(sounds, "Music", 120f, true);
        foreach (string sound in SoundNames)
            Kit.Sound(sounds, sound, 2f, sound.Contains("Boucle") || sound.Contains("Loop"));
    }

    // A character holder on the ground: body, collider and walking stop; the sprite (tag Character)
    // with the character script, its control and the Animator; the action timer, the selection
    // marker and the bounce's clip ("Jump" ends with the bounce).
    static GameObject Hero<T, TControl>(string name, int index, float x) where T : Character where TControl : CharacterControl
    {
        GameObject holder = Kit.Node(name, null, x, GroundTop + 0.8f);
        holder.layer = LayerCharacter1 + index;
        Kit.Add<Rigidbody2D>(holder);
        Kit.Box(holder, 0.8f, 1.6f);
        Kit.Add<StopWalkingOnCollision>(holder);

        GameObject sprite = Kit.Node(name + "Sprite", holder.transform);
        sprite.tag = "Character";
        sprite.layer = holder.layer;
        Kit.Sprite(sprite);
        Kit.Add<T>(sprite);
        Kit.Add<TControl>(sprite);
        Kit.Add<Animator>(sprite).AddEvent("Jump", 0.3f, "PlayBounceAnimation");

        Transform timer = Kit.Node("Timer", Kit.Node("TimerAnchor", holder.transform, 0f, 1.2f).transform).transform;
        Kit.Sprite(Kit.Node("Background", timer));
        Kit.Sprite(Kit.Node("Action", timer));
        Transform sticks = Kit.Node("Sticks", timer).transform;
        foreach (char stick in "ABCDEFGH")
            Kit.Sprite(Kit.Node("Stick" + stick, sticks));
        Kit.Add<CharacterTimer>(timer.gameObject);
        Kit.Add<ParticleSystem>(Kit.Node("Particle System", holder.transform, 0f, -0.8f));

        AnimationState bounce = Kit.Add<Animation>(Kit.Node("ExternalAnimator", holder.transform)).AddClip("Thief_Bounce", 1f);
        bounce.AddPositionKey(0f, Vector3.zero);
        bounce.AddPositionKey(0.5f, new Vector3(1.5f, 5f, 0f));
        bounce.AddPositionKey(1f, new Vector3(3f, 5.5f, 0f));
        return sprite;
    }

    // The Cameleon's extras: the disguise, the smoke, the donut's place and the hidden donut that
    // PositionLaxative copies.
    static void Disguise(GameObject sprite)
    {
        Cameleon cameleon = sprite.GetComponent<Cameleon>();
        cameleon.m_Disguise = new Material { name = "Cameleon_Disguise" };
        cameleon.m_DisguiseTime = 20f;
        Animator animator = sprite.GetComponent<Animator>();
        animator.AddEvent("Disguise", 0.5f, "Disguise");
        animator.AddEvent("Donut", 0.5f, "PositionLaxative");
        Kit.Node("DonutPosition", sprite.transform, 0.6f, -0.6f);
        Kit.Add<ParticleSystem>(Kit.Node("Smoke", sprite.transform));
        GameObject laxative = Kit.Node("Laxative", sprite.transform.parent);
        Kit.Sprite(laxative);
        Kit.Trigger(laxative, 0.3f);
        Kit.Add<Donut>(laxative);
    }

    // An interactive object: a holder with the object (sprite, trigger of that radius, script) and
    // its sibling ActionIcon/Icon above it. The icon only takes taps: its box is a trigger, so that
    // a character walking or climbing under it is not stopped.
    static T Interactive<T>(string holderName, string name, float x, float y, float radius) where T : InteractiveObject
    {
        GameObject holder = Kit.Node(holderName, null, x, y);
        GameObject target = Kit.Node(name, holder.transform);
        Kit.Sprite(target);
        Kit.Trigger(target, radius);
        GameObject icon = Kit.Node("Icon", Kit.Node("ActionIcon", holder.transform, 0f, 1.5f).transform);
        Kit.Sprite(icon);
        Kit.Box(icon).isTrigger = true;
        return Kit.Add<T>(target);
    }

    // A cinematic of that many pages and its Indication (the level's and the end's).
    static Cinematic Pages(string name, int count)
    {
        GameObject root = Kit.Node(name);
        Cinematic cinematic = Kit.Add<Cinematic>(root);
        cinematic.m_Pages = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            cinematic.m_Pages[i] = Kit.Node("Page" + i, root.transform);
            Kit.Sprite(cinematic.m_Pages[i]);
        }
        Kit.Sprite(Kit.Node("Indication", root.transform));
        return cinematic;
    }
}
