/*
 * Tests the save file and Core's level configs without playing a level. Each test starts from a
 * new save folder through Game.NewSaveFolder, which also sets Core's static m_Core back to null,
 * so nothing read or cached by an earlier test carries over. The GameSave tests write through
 * GameSave and read the file back with GameSave.Load. The Core tests go through Core.Instance, and
 * Game.Restart shows what survives a new run on the same folder.
 */
using System.IO;
using Xunit;

// The rules the jobs rest on: the save file and its arcade board, Core's level configs.
public class GameRulesTests
{
    /// <summary>
    /// GameSave.FILE_NAME is static, so it must point into the new folder before the save is built;
    /// otherwise writes would land wherever the previous test left it.
    /// </summary>
    static GameSave NewSave()
    {
        Game.NewSaveFolder();
        GameSave.FILE_NAME = Path.Combine(Game.SaveFolder, "Save");
        return new GameSave(10);
    }

    [Fact]
    public void SaveIsWrittenAndReadBack()
    {
        GameSave save = NewSave();
        // Saving level 0 unlocks level 1 only, as the next asserts show: level 2 stays locked.
        save.SaveLevel(0, true, false, 120, 42.5f);

        Assert.True(GameSave.HasGameSave());
        GameSave loaded = GameSave.Load();
        Assert.Equal(120, loaded.GetStoryLevelSave(0).Money);
        Assert.Equal(42.5f, loaded.GetStoryLevelSave(0).Time);
        Assert.True(loaded.GetStoryLevelSave(0).Bonus);
        Assert.False(loaded.GetStoryLevelSave(1).Lock);
        Assert.True(loaded.GetStoryLevelSave(2).Lock);
    }

    [Fact]
    public void ArcadeScoreEntersAtItsRankAndEqualMoneyRanksTheFasterFirst()
    {
        GameSave save = NewSave();
        save.SaveArcadeLevelScore(100, 50f);
        save.SaveArcadeLevelScore(300, 60f);
        save.SaveArcadeLevelScore(200, 40f);
        // Trace: after 100, 300 and 200 (40 s), the board reads 300, 200, 100. The second 200 at
        // 30 s enters before the equal 200 at 40 s, giving 300, 200 (30 s), 200 (40 s), 100, and a
        // fifth, empty entry with 0 money.
        save.SaveArcadeLevelScore(200, 30f);

        ArcadeLevelStats[] board = GameSave.Load().ArcadeLevelStats;
        Assert.Equal(new[] { 300, 200, 200, 100, 0 }, System.Array.ConvertAll(board, s => s.Money));
        Assert.Equal(30f, board[1].Time);
        Assert.Equal(40f, board[2].Time);
    }

    [Fact]
    public void ArcadeScoreTooLowDoesNotEnterAndWritesNothing()
    {
        GameSave save = NewSave();
        for (int i = 1; i <= 5; i++)
            save.SaveArcadeLevelScore(100 * i, 10f);
        byte[] before = File.ReadAllBytes(GameSave.FILE_NAME);
        // Backdating the write time lets the test see whether the file was written at all, and not
        // only whether its bytes changed.
        File.SetLastWriteTimeUtc(GameSave.FILE_NAME, new System.DateTime(2000, 1, 1));

        // 50 is below 100, the lowest of the five scores, so the board and the file must stay as
        // they were.
        save.SaveArcadeLevelScore(50, 5f);

        Assert.Equal(100, save.ArcadeLevelStats[4].Money);
        Assert.Equal(new System.DateTime(2000, 1, 1), File.GetLastWriteTimeUtc(GameSave.FILE_NAME));
        Assert.Equal(before, File.ReadAllBytes(GameSave.FILE_NAME));
    }

    [Fact]
    public void UnknownSceneFallsBackToTheArcadeConfig()
    {
        Game.NewSaveFolder();
        LevelConfig config = Core.Instance.GetLevelConfig("No_Such_Level");

        Assert.Equal("All", config.m_Scene);
        Assert.Equal(-1, config.m_Index);
        Assert.Equal(1000u, config.m_Money);
        Assert.Null(Core.Instance.GetStoryLevelStats("Level_Arcade"));
    }

    [Fact]
    public void SavedLevelUnlocksTheNextAndSurvivesANewRun()
    {
        Game.NewSaveFolder();
        Assert.True(Core.Instance.GetStoryLevelStats("Level_2").Lock);

        Core.Instance.SaveLevel("Level_1", false, false, 80, 12f);

        Assert.False(Core.Instance.GetStoryLevelStats("Level_2").Lock);
        // Restart clears Core's static state but keeps the save folder, so the values read after
        // it come from the file.
        Game.Restart("Intro");
        Assert.Equal(80, Core.Instance.GetStoryLevelStats("Level_1").Money);
        Assert.False(Core.Instance.GetStoryLevelStats("Level_2").Lock);
        Assert.True(Core.Instance.GetStoryLevelStats("Level_3").Lock);
    }
}
