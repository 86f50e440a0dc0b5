// Level_2's decoration, which runs by itself (J33), and the TexturePacker sprite wrappers. The safe
// stands in a house (x -2.5 to 3): entering its room turns the characters from the outside light
// to the room's spot (LightManager, CharacterLightTransition), an alarm light on its roof turns
// while the alarm rings, a fan turns and an arrow pulses over the safe. Above the path: glowing
// signs, a spinning star, a cat that plays its two animations on taps, an easter egg, a billboard
// that picks one of four pictures, a searchlight sweeping the sky, the skyline moving against the
// camera and a tiled pavement. Beyond the first view, a car drives off at the heist's start and
// knocks down the Berlin wall (x 18) on its way; the wall's collider goes when its fall ends.
using UnityEngine;
using TexturePacker;

public static partial class Scenes
{
    static readonly bool s_Decoration = LevelPart(Decoration);

    static void Decoration(string level)
    {
        if (level != "Level_2")
            return;
        Transform house = Kit.Node("House", null, 0.25f).transform;
        HouseLights(house);
        Kit.Add<AlarmLight>(Decor("AlarmLight", house, 0f, 0.4f)).m_RotationSpeed = 10f;
        Kit.Add<MyRotation>(Decor("Fan", house, 2f, -0.5f)).zRotation = 90f;
        GameObject arrow = Decor("Arrow", house, -0.25f, 0.8f);
        arrow.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        Kit.Add<PulsingButton>(arrow);

        Kit.Add<AnimationGlow>(Decor("Sign", null, -3f, 1.5f, 2));
        Kit.Add<AnimationSimpleGlow>(Decor("Neon", null, 4f, 1.5f));
        Kit.Add<SelectedEffect>(Decor("Star", null, -1.5f, 3f)).m_RotationSpeed = 2f;
        GameObject cat = Decor("Cat", null, -5f, 2f);
        Kit.Box(cat).isTrigger = true;
        Kit.Add<Animator>(cat);
        Kit.Add<OnClic>(cat);
        GameObject egg = Decor("Gnome", null, 1.5f, 3.5f);
        Kit.Box(egg).isTrigger = true;
        Kit.Add<EasterEgg>(egg);
        GameObject billboard = Decor("Billboard", null, 7f, 3f);
        for (int i = 0; i < 4; i++)
            Decor("Picture" + i, billboard.transform, 0f, 0f).renderer.enabled = false;
        Kit.Add<LoadingScreenRandomizer>(billboard);

        GameObject projector = Decor("Searchlight", null, 12f, 6f);
        projector.transform.localRotation = Quaternion.Euler(0f, 0f, 40f);
        LightProjector sweep = Kit.Add<LightProjector>(projector);
        sweep.m_AngleMin = 20f;
        sweep.m_AngleMax = 60f;
        sweep.m_RotatingSpeed = 10f;
        Kit.Add<BackgroundParallax>(Decor("Skyline", null, 5f, 4f, 1, 20f)).intensity = 5f;
        GameObject pavement = Decor("Pavement", null, 5f, GroundTop - 0.5f);
        pavement.transform.localScale = new Vector3(24f, 1f, 1f);
        Kit.Quad(pavement);
        Kit.Add<RepeatableQuad>(pavement);

        FallingWall(18f, 14f);
        Wrappers();
    }

    // A blank sprite (of that many materials) at (x, y, z) under parent.
    static GameObject Decor(string name, Transform parent, float x, float y, int materials = 1, float z = 0f)
    {
        GameObject go = Kit.Node(name, parent, x, y, z);
        Kit.Sprite(go, materials);
        return go;
    }

    // The lights LightManager finds by name, and the house's room with its spot.
    static void HouseLights(Transform house)
    {
        Kit.Add<Light>(Kit.Node("Outside Light", null, 5f, 10f));
        Kit.Add<Light>(Kit.Node("Inside Light", null, 0f, 2f));
        Kit.Add<LightManager>(Kit.Node("LightManager"));
        GameObject room = Kit.Node("Room", house, 0f, GroundTop + 1.5f);
        Kit.Box(room, 5.5f, 3f).isTrigger = true;
        Light spot = Kit.Add<Light>(Kit.Node("Spot", room.transform, 0f, 1.4f));
        spot.cullingMask = 0;
        Kit.Add<CharacterLightTransition>(room).m_RoomSpotLight = spot;
    }

    // The wall at x (blocking, on the Wall layer) with its fall ("BerlinWall": the clip ends with
    // EndAnimation) and its Smoke; the car that starts at carX, a body carrying the trigger
    // ColliderForBerlinWall, drives right while the heist runs.
    static void FallingWall(float x, float carX)
    {
        Transform holder = Kit.Node("Berlin", null, x, GroundTop + 1.5f).transform;
        GameObject wall = WallBox("BerlinWall", holder, 0f, 0f, 0.6f, 3f, LayerWall);
        Kit.Add<Animation>(wall).AddClip("BerlinWall", 1.5f).AddEvent(1.5f, "EndAnimation");
        Kit.Add<BerlinWall>(wall);
        Kit.Add<ParticleSystem>(Kit.Node("Smoke", holder));

        GameObject car = Decor("Trabant", null, carX, GroundTop + 0.6f);
        Kit.Add<Rigidbody2D>(car).gravityScale = 0f;
        Kit.Box(Kit.Node("ColliderForBerlinWall", car.transform), 1.6f, 0.8f).isTrigger = true;
        Kit.Add<AnimationTranslation>(car);
    }

    // Each TexturePacker wrapper on a sprite of its own, in a row in the sky; the last one's
    // animation is stopped at frame 4 by AnimationApiTest, the one before it plays.
    static void Wrappers()
    {
        Transform row = Kit.Node("TexturePacker", null, -12f, 8f).transform;
        System.Type[] wrappers = { typeof(TPAnimationEx), typeof(TPMeshAnimationEx), typeof(TPMeshSpriteAnimationEx),
            typeof(TPMeshTextureEx), typeof(TPMeshTextureNoHelperEx), typeof(TPSkinnedMeshTextureEx), typeof(TPSpriteEx),
            typeof(TPSpriteTextureEx), typeof(TPStaticSpriteEx), typeof(MyMeshTexture) };
        for (int i = 0; i < wrappers.Length; i++)
        {
            GameObject sprite = Decor(wrappers[i].Name, row, i, 0f);
            Kit.Quad(sprite);
            sprite.AddComponent(wrappers[i]);
        }
        row.Find("TPSpriteTextureEx").GetComponent<TPSpriteTextureEx>().flags = new TPFlags { name = "Star", amount = 1, unit = IngredientUnit.Piece };
        row.Find("MyMeshTexture").GetComponent<MyMeshTexture>().tx = MyTextures.play;

        Animated("Flag", row, wrappers.Length);
        TPSpriteAnimationEx stopped = Animated("ApiTest", row, wrappers.Length + 1);
        Kit.Add<AnimationApiTest>(stopped.gameObject).anim = stopped;
    }

    // A sprite animation of 8 frames.
    static TPSpriteAnimationEx Animated(string name, Transform parent, float x)
    {
        TPSpriteAnimationEx animation = Kit.Add<TPSpriteAnimationEx>(Decor(name, parent, x, 0f));
        animation.frameCount = 8;
        return animation;
    }
}
