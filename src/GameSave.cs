/*
 * Keeps the player's progress: one StoryLevelStats per story level plus a five-entry arcade
 * leaderboard of ArcadeLevelStats, stored with BinaryFormatter at the path held in FILE_NAME. A
 * fresh save comes from GameSave(int), which locks every story level but the first. SaveLevel and
 * SaveArcadeLevelScore change the arrays in memory and then rewrite the whole file through Save.
 * Load reads the file back through GameSaveBinder, which admits only the save types. The
 * ISerializable constructor and GetObjectData pair the two arrays by fixed key names. FILE_NAME
 * must be set before HasGameSave, Load or Save is called.
 */
using System;
using UnityEngine;
using CommandElements;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

[Serializable()]
public class ArcadeLevelStats
{
    public ArcadeLevelStats()
    {
        
    }

    // The special constructor is used to deserialize values.
    public ArcadeLevelStats(SerializationInfo info, StreamingContext ctxt)
    {
        // Reset the property value using the GetValue method.
        Money = (int)info.GetValue("Money", typeof(int));
        Time = (float)info.GetValue("Time", typeof(float));
    }

    // This method is called when serializing the property.
    public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
    {
        info.AddValue("Money", Money);
        info.AddValue("Time", Time);
    }

    // The int value.
    public int Money { get; set; }
    /// <summary>
    /// A Time of exactly 0 is what GameSave.SaveArcadeLevelScore treats as an empty leaderboard
    /// slot, so a real run recorded with time 0 is also seen as empty.
    /// </summary>
    public float Time { get; set; }
}
[Serializable()]
public class StoryLevelStats
{
    public StoryLevelStats()
    {

    }

    // The special constructor is used to deserialize values. 
    public StoryLevelStats(SerializationInfo info, StreamingContext ctxt)
    {
        // Reset the property value using the GetValue method. 
        Lock = (bool)info.GetValue("Lock", typeof(bool));
        Bonus = (bool)info.GetValue("Bonus", typeof(bool));
        Kiss = (bool)info.GetValue("Kiss", typeof(bool));
        Money = (int)info.GetValue("Money", typeof(int));
        Time = (float)info.GetValue("Time", typeof(float));
    }

    // This method is called when serializing the property. 
    public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
    {
        info.AddValue("Lock", Lock);
        info.AddValue("Bonus", Bonus);
        info.AddValue("Kiss", Kiss);
        info.AddValue("Money", Money);
        info.AddValue("Time", Time);
    }

    /// <summary>
    /// True keeps the story level closed; GameSave(int) sets it on every level but the first, and
    /// SaveLevel clears it on the level after the one just finished.
    /// </summary>
    public bool Lock { get; set; }
    public bool Bonus { get; set; }
    public bool Kiss { get; set; }
    public int Money { get; set; }
    public float Time { get; set; }
}

// Restricts save file deserialization to the save data types.
sealed class GameSaveBinder : SerializationBinder
{
    /// <summary>
    /// BindToType throws on any type whose full name is missing from this list, so a save field of
    /// a new type needs its type, and its array type if stored as an array, added here.
    /// </summary>
    private static readonly Type[] s_AllowedTypes =
    {
        typeof(GameSave),
        typeof(ArcadeLevelStats),
        typeof(StoryLevelStats),
        typeof(ArcadeLevelStats[]),
        typeof(StoryLevelStats[])
    };

    /// <summary>
    /// Only typeName is compared; assemblyName is ignored, so a type is matched by namespace and
    /// name alone.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName)
    {
        foreach (Type type in s_AllowedTypes)
        {
            if (type.FullName == typeName)
            {
                return type;
            }
        }
        // The exception leaves Deserialize, so Load fails as a whole instead of returning a partly
        // built save.
        throw new SerializationException("Unexpected type in save file: " + typeName);
    }
}

[Serializable()]
public class GameSave : ISerializable
{
    /// <summary>
    /// Static and unset by default; every file operation below uses this one path.
    /// </summary>
    public static string FILE_NAME;
    // Control Part
    protected StoryLevelStats[] m_StoryLevelStats;
    protected ArcadeLevelStats[] m_ArcadeLevelStats;

    // Constructor
    public GameSave()
    {

    }

    // The special constructor is used to deserialize values.
    public GameSave(SerializationInfo info, StreamingContext ctxt)
    {
        // Reset the property value using the GetValue method.
        m_ArcadeLevelStats = (ArcadeLevelStats[])info.GetValue("ArcadeLevelStats", typeof(ArcadeLevelStats[]));
        // The key "StoryLevelsStats" has to match, letter for letter, the name GetObjectData
        // writes, or GetValue throws while loading.
        m_StoryLevelStats = (StoryLevelStats[])info.GetValue("StoryLevelsStats", typeof(StoryLevelStats[]));
    }

    /// <summary>
    /// levelsCount must be at least 1, because entry 0 is unlocked at the end. The arcade table is
    /// always five entries, whatever levelsCount is.
    /// </summary>
    public GameSave(int levelsCount)
    {
        m_ArcadeLevelStats = new ArcadeLevelStats[5];

        for (int i = 0; i < 5; i++)
        {
            ArcadeLevelStats stats = new ArcadeLevelStats();
            stats.Money = 0;
            stats.Time = 0.0f;
            m_ArcadeLevelStats[i] = stats;
        }

        m_StoryLevelStats = new StoryLevelStats[levelsCount];

        for (int i = 0; i < levelsCount; i++)
        {
            StoryLevelStats stats = new StoryLevelStats();
            stats.Lock = true;
            stats.Bonus = false;
            stats.Kiss = false;
            stats.Money = 0;
            stats.Time = 0.0f;
            m_StoryLevelStats[i] = stats;
        }

        // Only the first story level is playable in a new save.
        m_StoryLevelStats[0].Lock = false;
    }

    /// <summary>
    /// levelIndex must be a valid index into the story array. After the stats are stored, the next
    /// level is unlocked. For example, with 3 levels, finishing index 2 gives 3, which fails the
    /// bound check, so nothing is unlocked, but the file is still saved.
    /// </summary>
    public void SaveLevel(int levelIndex, bool bonus, bool kiss, int money, float time)
    {
        StoryLevelStats stats = m_StoryLevelStats[levelIndex];
        stats.Bonus = bonus;
        stats.Kiss = kiss;
        stats.Money = money;
        stats.Time = time;

        ++levelIndex;
        if (levelIndex < m_StoryLevelStats.Length)
        {
            m_StoryLevelStats[levelIndex].Lock = false;
        }

        Save();
    }

    public void SaveArcadeLevelScore(int money, float time)
    {
        ArcadeLevelStats stats = new ArcadeLevelStats();
        stats.Money = money;
        stats.Time = time;

        // The leaderboard is kept best first: more money ranks higher, and on equal money the
        // shorter time does.
        int index = 5;

        // The loop walks up from the bottom while the slot above is empty (Time 0) or beaten, and
        // stops at the first slot the new score does not beat. Example: money [50,40,30,0,0] with
        // times [10,12,9,0,0], new score 35 in 8s. Slots 4 and 3 are empty, so index becomes 3.
        // Slot 2 has 30 < 35, so index becomes 2. Slot 1 has 40, which is neither less nor equal,
        // so the loop stops at index 2.
        for (; index >= 1 && 
            (m_ArcadeLevelStats[index - 1].Time == 0.0f ||
            m_ArcadeLevelStats[index-1].Money < money ||
            m_ArcadeLevelStats[index-1].Money == money && m_ArcadeLevelStats[index - 1].Time > time); index--)
        {

        }
        

        // An index still at 5 means not even the last slot was beaten, so the table and the file
        // stay untouched.
        if (index < 5)
        {
            // Entries from the insert point down shift one slot lower, and the old fifth entry
            // drops off. In the example, [4]=[3] and then [3]=[2], and the new score goes into
            // [2], giving [50,40,35,30,0].
            for (int i = 3; i >= index; i--)
            {
                m_ArcadeLevelStats[i + 1] = m_ArcadeLevelStats[i];
            }

            m_ArcadeLevelStats[index] = stats;
            Save();
        }
    }

    public StoryLevelStats GetStoryLevelSave(int levelIndex)
    {
        return m_StoryLevelStats[levelIndex];
    }

    // Static methods
    
    public static bool HasGameSave()
    {
        return File.Exists(FILE_NAME);
    }
    public static GameSave Load()
    {
        GameSave save;

        // If the file is missing, Open throws before the try, so HasGameSave is the way to check
        // first.
        Stream openFileStream = System.IO.File.Open(FILE_NAME, FileMode.Open);
        BinaryFormatter deserializer = new BinaryFormatter();
        // Without this binder the formatter would create whatever types the file names.
        deserializer.Binder = new GameSaveBinder();

        try
        {
            save = (GameSave)deserializer.Deserialize(openFileStream);
        }
        finally
        {
            // Closed even when the file can't be read.
            openFileStream.Close();
        }

        return save;
    }

    public void Save()
    {
        Stream SaveFileStream = System.IO.File.Open(FILE_NAME, FileMode.OpenOrCreate);
        BinaryFormatter serializer = new BinaryFormatter();
        serializer.Serialize(SaveFileStream, this);
        SaveFileStream.Close();
    }

    // This method is called when serializing the property.
    public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
    {
        // These keys are the ones the deserializing constructor reads back.
        info.AddValue("ArcadeLevelStats", ArcadeLevelStats);
        info.AddValue("StoryLevelsStats", StoryLevelsStats);
    }

    public ArcadeLevelStats[] ArcadeLevelStats
    {
        get { return m_ArcadeLevelStats; }
        set { m_ArcadeLevelStats = value; }
    }

    public StoryLevelStats[] StoryLevelsStats
    {
        get { return m_StoryLevelStats; }
        set { m_StoryLevelStats = value; }
    }
}
