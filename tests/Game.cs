// Starts the game as a new run of the host would: a fresh engine, a save folder of its own, the
// game's static state back to a first launch; the output is kept for the test to read.
using System;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    static StringWriter s_Output;

    public static string SaveFolder { get; private set; }

    public static string Log { get { return s_Output.ToString(); } }

    public static void Start(string scene)
    {
        NewSaveFolder();
        Restart(scene);
    }

    // A new run on the same save folder.
    public static void Restart(string scene)
    {
        ResetStatics();
        s_Output = new StringWriter();
        Console.SetOut(s_Output);
        Host.Start(scene, SaveFolder);
    }

    public static void NewSaveFolder()
    {
        SaveFolder = Path.Combine(Path.GetTempPath(), "heist-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(SaveFolder);
        UnityEngine.Application.persistentDataPath = SaveFolder;
        ResetStatics();
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Host.Execute(command);
    }

    // Taps in quick succession, a tenth of a second apart.
    public static void Quickly(params string[] commands)
    {
        float settle = Host.SettleSeconds;
        Host.SettleSeconds = 0.1f;
        try
        {
            Do(commands);
        }
        finally
        {
            Host.SettleSeconds = settle;
        }
    }

    static void ResetStatics()
    {
        typeof(Core).GetField("m_Core", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        MainMenusManager.PreSelectedLevel = string.Empty;
        MainMenusManager.UnlockAllLevels = false;
        SoundManager.IsMusicOn = true;
        // GameManager's backups of the team and tools, and its replay mode, outlive a scene.
        foreach (FieldInfo field in typeof(GameManager).GetFields(BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly))
            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
    }
}
