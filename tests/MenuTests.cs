/*
 * Plays the menu jobs from the intro or the main menu with Game's text commands. The open menu is
 * read from Animator bools on the "Menus" object, and texts, sounds and the loaded scene are
 * checked after each tap. Tests that depend on the save write it through Core.Instance in a new
 * save folder, then call Game.Restart, so the menu reads the save from disk as a new run would.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The menu jobs J1-J10, played through the host and its scenes with taps, as a player would.
public class MenuTests
{
    /// <summary>
    /// The name of the story level the selection shows.
    /// </summary>
    const string LevelName = "Menus/Story/Level/Level_Name";

    static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<TextMesh>().text;
    }

    static bool Bool(string path, string parameter)
    {
        return GameObject.Find(path).GetComponent<Animator>().GetBool(parameter);
    }

    static float Volume(string theme)
    {
        // Theme sources sit under MenuMainSoundManager; J8 and J9 read which chapter theme is
        // heard (0.6) and which is silent (0).
        return GameObject.Find("MenuMainSoundManager/" + theme).audio.volume;
    }

    [Fact]
    public void J1_TapOnTheIntroOpensTheMainMenu()
    {
        Game.Start("Intro");
        Assert.True(GameObject.Find("CinematiqueIntro/Music").audio.isPlaying);

        // A tap anywhere on the intro is enough.
        Game.Do("tap 640 360");

        Assert.Equal("Main Menu", Application.loadedLevelName);
    }

    [Fact]
    public void J2_StoryButtonOpensTheLevelSelectionAndBackCloses()
    {
        Game.Start("Main Menu");

        Game.Do("tap Menus/MenuMain/Button_Story");
        // "Story" is a bool on the Menus animator, true while the level selection is open.
        Assert.True(Bool("Menus", "Story"));
        Game.Do("tap Menus/Story/Button_Back");

        Assert.False(Bool("Menus", "Story"));
    }

    [Fact]
    public void J3_ArcadeButtonLoadsTheArcadeLevel()
    {
        Game.Start("Main Menu");

        Game.Do("tap Menus/MenuMain/Button_Arcade", "wait 1");

        Assert.Equal("Level_Arcade", Application.loadedLevelName);
    }

    [Fact]
    public void J4_HighscoresShowTheSavedArcadeTopFive()
    {
        Game.NewSaveFolder();
        Core.Instance.SaveArcadeLevel(1200, 95.5f);
        Core.Instance.SaveArcadeLevel(1500, 130f);
        // SaveArcadeLevel only enters the scores; SaveGame then writes them to the file, which the
        // restarted menu reads.
        Core.Instance.SaveGame();
        Game.Restart("Main Menu");

        // A tap on Arcade while the Highscores button plays its click starts nothing more.
        Game.Quickly("tap Menus/MenuMain/Button_Highscores", "tap Menus/MenuMain/Button_Arcade");
        Game.Do("wait 1");
        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.True(Bool("Menus", "Highscores"));
        Assert.Equal("1500$", Text("Menus/Highscores/Score0/Money"));
        // Worked: 130 s reads "02:10:00", and J8's 83.5 s reads "01:23:500".
        Assert.Equal("02:10:00", Text("Menus/Highscores/Score0/Time"));
        Assert.Equal("1200$", Text("Menus/Highscores/Score1/Money"));
        // Fifth place was never filled, so it shows 0$.
        Assert.Equal("0$", Text("Menus/Highscores/Score4/Money"));
        Game.Do("tap Menus/Highscores/Button_Back", "wait 1");

        // After the wait, the main menu is still loaded: the Arcade tap started nothing.
        Assert.False(Bool("Menus", "Highscores"));
        Assert.Equal("Main Menu", Application.loadedLevelName);
    }

    [Fact]
    public void J5_CreditsOpenAndBackCloses()
    {
        Game.Start("Main Menu");

        Game.Do("tap Menus/MenuMain/Button_Credit");
        Assert.True(Bool("Menus", "Credit"));
        Game.Do("tap Menus/Credit/Button_Back");

        Assert.False(Bool("Menus", "Credit"));
    }

    [Fact]
    public void J6_SoundButtonTurnsTheMusicOffAndOn()
    {
        Game.Start("Main Menu");
        AudioSource theme = GameObject.Find("MenuMainSoundManager/ThemeMiami").audio;

        Game.Do("tap Menus/MenuMain/Button_Sound");
        Assert.False(SoundManager.IsMusicOn);
        // The Miami theme stops along with the music switch.
        Assert.False(theme.isPlaying);
        Assert.False(Bool("Menus/MenuMain/Button_Sound", "On"));
        Game.Do("tap Menus/MenuMain/Button_Sound");

        Assert.True(SoundManager.IsMusicOn);
        Assert.True(theme.isPlaying);
        Assert.True(Bool("Menus/MenuMain/Button_Sound", "On"));
    }

    [Fact]
    public void J7_UnlockerOpensEveryChapterAndLevel()
    {
        Game.Start("Main Menu");

        Game.Do("tap Menus/MenuMain/Menu_Main_Unlocker", "tap Menus/MenuMain/Button_Story");
        // Item0 to Item3: four chapter buttons.
        for (int i = 0; i < 4; i++)
            Assert.False(Bool("Menus/Story/ChapterButtons/Item" + i, "Lock"));
        Assert.False(Bool("Menus/Story/LevelIcons/Icons/Icon2", "Lock"));
        Game.Do("tap Menus/Story/ChapterButtons/Item3");

        Assert.Equal("Miamaille", Text(LevelName));
    }

    [Fact]
    public void J8_LevelSelectionFollowsTheSaveAndLoadsTheChosenLevel()
    {
        Game.NewSaveFolder();
        // Only levels 1 to 3 get saves; Level_1 gets the bonus and 45, and Level_3 gets 900.
        Core.Instance.SaveLevel("Level_1", true, false, 45, 83.5f);
        Core.Instance.SaveLevel("Level_2", false, false, 60, 42f);
        Core.Instance.SaveLevel("Level_3", false, false, 900, 50f);
        Game.Restart("Main Menu");

        Game.Do("tap Menus/MenuMain/Button_Story");
        Assert.Equal("Cabane #1", Text(LevelName));
        Assert.Equal("45$", Text("Menus/Story/Level/Level_Money_Content"));
        Assert.Equal("01:23:500", Text("Menus/Story/Level/Level_Time_Content"));
        Assert.True(Bool("Menus/Story/Level/Bonus", "Show"));
        // For Level_1's 45, the second dollar is lit.
        Assert.True(Bool("Menus/Story/Level/Dollars", "Highlight_Dollar2"));
        // A tap on chapter 2 leaves the selection on Cabane #1.
        Game.Do("tap Menus/Story/ChapterButtons/Item2");
        Assert.Equal("Cabane #1", Text(LevelName));
        // The slide moves the selection on by one level inside chapter 1.
        Game.Do("tap Menus/Story/ChapterButtons/Item1", "slide 900 360 300 360");
        Assert.Equal("Bankuschönn", Text(LevelName));
        // Bankuschönn plays the Berlin theme at 0.6, and the Miami theme is silent.
        Assert.Equal(0.6f, Volume("ThemeBerlin"));
        Assert.Equal(0f, Volume("ThemeMiami"));
        Game.Do("tap Menus/Story/ChapterButtons/Item0", "slide 900 360 300 360");
        Assert.Equal("Cabane #2", Text(LevelName));
        Assert.False(Bool("Menus/Story/Level/Bonus", "Show"));
        // For Level_2's 60 and no bonus, only the first dollar is lit.
        Assert.True(Bool("Menus/Story/Level/Dollars", "Highlight_Dollar1"));
        Assert.False(Bool("Menus/Story/Level/Dollars", "Highlight_Dollar2"));
        // Icon1 loads Level_2 after the wait.
        Game.Do("tap Menus/Story/LevelIcons/Icons/Icon1", "wait 1");

        Assert.Equal("Level_2", Application.loadedLevelName);
    }

    [Fact]
    public void J9_ComingBackFromALevelReopensTheStoryOnIt()
    {
        LevelTests.Heist("Level_6", new[] { 0 });
        // Home from Level_6 comes back to the level selection on that level, with its chapter
        // theme.
        Game.Do("tap HUD/Pause", "tap HUD/PauseScreen/Home_Button", "wait 0.5");

        Assert.True(Bool("Menus", "Story"));
        Assert.Equal("Frankfortune", Text(LevelName));
        Assert.Equal(0.6f, Volume("ThemeBerlin"));
        // The Story menu's ValidateButton loads the selected level again.
        Game.Do("tap Menus/Story/ValidateButton", "wait 1");
        Assert.Equal("Level_6", Application.loadedLevelName);
    }

    [Fact]
    public void J10_BackKeyInALevelReturnsToTheMainMenuAndClearsTheReplay()
    {
        LevelTests.Heist("Level_Arcade", new[] { 0 });
        Game.Do("tap HUD/Pause", "tap HUD/PauseScreen/Replay_Button");
        Assert.True(GameManager.Instance.IsRunning());

        // The escape key leaves the replayed level for the main menu, with the Story menu closed.
        Game.Do("key escape");
        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.False(Bool("Menus", "Story"));
        Game.Do("tap Menus/MenuMain/Button_Arcade", "wait 1");

        // A new arcade run opens in observation and not straight into the heist: the replay set
        // before escape did not carry over.
        Assert.True(GameManager.Instance.IsInObservationMode());
    }

    [Fact]
    public void J10_BackKeyHeldTwoSecondsEndsTheRun()
    {
        Game.Start("Level_2");

        // Host.Run reads commands line by line; escape held 3 s, longer than the two seconds of
        // the test's name, asks the player to quit.
        Host.Run(new StringReader("key escape 3\ntap HUD/Pause\n"));

        Assert.True(Player.QuitRequested);
        // No "> tap" in the log shows the following tap line never ran.
        Assert.DoesNotContain("> tap", Game.Log);
    }
}
