// The menu scenes: "Intro" (the cinematic; a tap, or its end, opens the menu) and "Main Menu"
// (the main screen, and the Story, Credit and Highscores screens, each at its own place so that
// their buttons never overlap; the camera shows the main screen).
using UnityEngine;

public static partial class Scenes
{
    // Seconds of the intro cinematic, of a button's click animation and of the loading transition.
    const float IntroSeconds = 20f;
    const float ClickSeconds = 0.3f;
    const float LoadingSeconds = 0.5f;

    static void Intro()
    {
        MainCamera(5f);
        Input();
        GameObject cinematic = Kit.Node("CinematiqueIntro");
        Kit.Add<MenuMainCinematic>(cinematic);
        Kit.Add<Animator>(cinematic).AddEvent("Play", IntroSeconds, "SkipIntro");
        Kit.Sound(cinematic.transform, "Music", IntroSeconds);
        Kit.Add<ClicForMenu>(Kit.Node("ClicForMenu"));
    }

    static void MainMenu()
    {
        MainCamera(5f);
        Input();
        Transform sounds = Kit.Node("MenuMainSoundManager").transform;
        Kit.Add<MenuMainSoundManager>(sounds.gameObject);
        foreach (string theme in new[] { "ThemeMiami", "ThemeBerlin", "ThemeTokyo" })
            Kit.Sound(sounds, theme, 120f, true).volume = 0.6f;
        Kit.Add<HardwareButtons>(Kit.Node("HardwareButtons"));

        GameObject menus = Kit.Node("Menus");
        Kit.Add<MainMenusManager>(menus);
        Kit.Add<Animator>(menus).AddEvent("Loading", LoadingSeconds, "OnLoadingScreen");

        Transform main = Kit.Node("MenuMain", menus.transform).transform;
        Kit.Add<MenuMain>(main.gameObject);
        ModeButton("Button_Story", main, -4f, 1f);
        ModeButton("Button_Arcade", main, 4f, 1f);
        ModeButton("Button_Highscores", main, -4f, -2f);
        ModeButton("Button_Credit", main, 4f, -2f);
        Kit.Add<MenuMainButtonSound>(MenuButton("Button_Sound", main, 7.5f, 4f, 1.5f));
        MenuButton("Menu_Main_Unlocker", main, -7.5f, 4f, 1.5f);

        StoryScreen(menus.transform);
        SubScreen<MenuCredit>("Credit", menus.transform, 40f);
        Transform highscores = SubScreen<MenuHighscores>("Highscores", menus.transform, 60f);
        for (int i = 0; i < 5; i++)
            ScoreRow(highscores, i);
    }

    // The level selection: chapter buttons, four level icons sliding between five places, the
    // level's description and the Validate button.
    static void StoryScreen(Transform menus)
    {
        Transform story = SubScreen<LevelSelectionScreen>("Story", menus, 20f);
        Transform chapters = Kit.Node("ChapterButtons", story, 0f, 3.5f).transform;
        Kit.Add<ChapterSelection>(chapters.gameObject);
        for (int i = 0; i < 4; i++)
            ChapterItem(chapters, i);

        Transform level = Kit.Node("Level", story, 0f, -2.5f).transform;
        Kit.Add<LevelDescription>(level.gameObject);
        Kit.Text(Kit.Node("Level_Name", level, -3f, 0f));
        Kit.Text(Kit.Node("Level_Money_Content", level, 0f, 0f));
        Kit.Text(Kit.Node("Level_Time_Content", level, 3f, 0f));
        Kit.Add<Animator>(Kit.Node("Bonus", level, -3f, -1f));
        Kit.Add<Animator>(Kit.Node("Dollars", level, 0f, -1f));
        Kit.Box(Kit.Node("ValidateButton", story, 6.5f, -4f), 3f, 1.5f);

        Transform icons = Kit.Node("LevelIcons", story, 0f, 0.5f).transform;
        Transform positions = Kit.Node("Positions", icons).transform;
        for (int i = 0; i < 5; i++)
            Kit.Node("Position" + i, positions, (i - 2) * 5f, 0f);
        Transform items = Kit.Node("Icons", icons).transform;
        for (int i = 0; i < 4; i++)
            LevelItem(items, i);
    }

    // A screen of the menu at its own place, with its script and its Back button.
    static Transform SubScreen<T>(string name, Transform menus, float x) where T : Component
    {
        GameObject screen = Kit.Node(name, menus, x, 0f);
        Kit.Add<T>(screen);
        ModeButton("Button_Back", screen.transform, -7f, -4f);
        return screen.transform;
    }

    // A button: a place, a collider to tap, an Animator for its states.
    static GameObject MenuButton(string name, Transform parent, float x, float y, float width = 3f, float height = 1.5f)
    {
        GameObject button = Kit.Node(name, parent, x, y);
        Kit.Box(button, width, height);
        Kit.Add<Animator>(button);
        return button;
    }

    // A button whose click animation ends with OnClickAnimationFinished.
    static void ModeButton(string name, Transform parent, float x, float y)
    {
        GameObject button = MenuButton(name, parent, x, y);
        Kit.Add<MenuMainButtonMode>(button);
        button.GetComponent<Animator>().AddEvent("Click", ClickSeconds, "OnClickAnimationFinished");
    }

    // Item0..Item3: the chapter's lock, name and picture.
    static void ChapterItem(Transform parent, int index)
    {
        GameObject item = MenuButton("Item" + index, parent, (index - 1.5f) * 4f, 0f);
        Kit.Add<ChapterIcon>(item);
        Kit.Node("Lock", item.transform);
        Transform chapter = Kit.Node("Chapter", item.transform).transform;
        Kit.Text(Kit.Node("Chapter_Name", chapter));
        Kit.Sprite(Kit.Node("Chapter_Icon", chapter));
    }

    // Icon0..Icon3: a level's picture.
    static void LevelItem(Transform parent, int index)
    {
        GameObject icon = MenuButton("Icon" + index, parent, 0f, 0f, 4f, 2.5f);
        Kit.Add<LevelIcon>(icon);
        Kit.Sprite(Kit.Node("LevelIcon", icon.transform));
    }

    // Score0..Score4: an arcade rank's money and time.
    static void ScoreRow(Transform parent, int index)
    {
        Transform row = Kit.Node("Score" + index, parent, 0f, 3f - 1.5f * index).transform;
        Kit.Text(Kit.Node("Money", row, -2f, 0f));
        Kit.Text(Kit.Node("Time", row, 2f, 0f));
    }
}
