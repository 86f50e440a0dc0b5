/*
 * Builds the game's fixed catalogue once per run and holds the current GameSave, all reached
 * through the static Instance property; the catalogue covers characters, tools, level
 * configurations, chapters and action icons. The first read of Instance runs the private
 * constructor. It fills characters and items first, because InitializeLevels looks them up by key,
 * then levels, chapters and icons, and finally loads an existing save or creates a new one sized
 * from the level count. GetLevelConfig, GetItem and GetActionIcon read these dictionaries.
 * SaveLevel and GetStoryLevelStats turn a scene name into a story index through its LevelConfig
 * before reaching the GameSave. GetNextLevel and GetParentChapter walk the chapter list, which
 * holds scene names grouped in play order.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Core class accessible from all classes.
///     This class contains persistent data throughout game.
///     
/// It uses singleton.
/// </summary>
public class Core
{
    /**
     * ENUMS
     */
    public enum ItemType
    {
        /// <summary>
        /// Ten tool kinds, numbered 0 to 9 in declaration order; InitializeItems registers one Item
        /// under each and stores the enum value cast to int as that Item's Tag.
        /// </summary>
        LOCK_PICKING_HOOK,
        DRILL,
        CAT_PAW,
        CUTTING_PLIERS,
        DISGUISE,
        DRILLING_MACHINE,
        DYNAMITE,
        HELICOPTER,
        LAXATIVE,
        TRAMPOLINE,

        /// <summary>
        /// Declared after the ten tools, so its value is 10, the number of tool kinds; m_Items has
        /// no entry for it, so GetItem(ITEMS_COUNT) throws KeyNotFoundException.
        /// </summary>
        ITEMS_COUNT
    }

    /// <summary>
    /// Each value is a distinct power of two (1, 2, 4, 8), so several characters can be OR-ed into
    /// one int; InitializeCharacters uses single values as Tags and InitializeItems stores single
    /// values, or 0, in Item.Users.
    /// </summary>
    public enum CharacterType
    {
        THIEF               = 0x1,
        ENGINEER            = 0x2,
        CAMELEON            = 0x4,
        CHACKER             = 0x8,
    }
    
    /// <summary>
    /// Action types.
    /// This enum can be passed to GetActionIcon().
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// InitializeActionIcons gives all eighteen values a material, so GetActionIcon finds a key
        /// for every defined value.
        /// </summary>
        CLIMB,
        COLLECTABLE_PICK,
        COMPUTER_HACK,
        DRILL_IN,
        HELICOPTER_IN,
        HELICOPTER_OUT,
        LIFT_IN,
        LIFT_OUT,
        PIERCING,
        PLANE_IN,
        OPTICAL,
        SAFE_OPEN,
        STAIRS_DOWN,
        STAIRS_UP,
        SWITCH_PRESS,
        TRAMPOLINE_JUMP,
        VAN_IN,
        WALL_BREAK
    }

    /**
     * Singleton's instance. 
     *
     */
    protected static Core m_Core;

    /**
     *  List of playable characters
     */
    protected IDictionary<CharacterType, Item> m_Characters;

    /**
     * List of items in the game.
     * Because of ArcadeMode where items can be used directly into level,
     * these Item are not prefab.
     */
    protected IDictionary<ItemType, Item> m_Items;

    /**
     * List of level names and game configuration.
     * Every levels should have an entry configured.
     */
    protected IDictionary<string, LevelConfig> m_LevelConfigs;

    /**
     * List of chapters in game.
     * A chapter is a group of multiple level configs.
     */
    protected IList<Chapter> m_Chapters;

    /** 
     * List of action icons.
     */
    protected IDictionary<ActionType, Material> m_ActionsIcon;

    /**
     * Current game save data.
     */
    protected GameSave m_GameSave;


    /// <summary>
    /// Core constructor.
    /// Initialize items.
    /// This is only called on first launch.
    /// </summary>
    private Core()
    {
        // FILE_NAME is assigned before the HasGameSave and Load calls further down in this
        // constructor; persistentDataPath is Unity's per-platform writable folder, and the same
        // path is then logged.
        GameSave.FILE_NAME = Application.persistentDataPath + "/Save";
        Debug.Log(Application.persistentDataPath + "/Save");

        // Initialize dictionaries.
        m_Characters = new Dictionary<CharacterType, Item>();
        m_Items = new Dictionary<ItemType, Item>();
        m_LevelConfigs = new Dictionary<string, LevelConfig>();
        m_ActionsIcon = new Dictionary<ActionType, Material>();
        m_Chapters = new List<Chapter>();

        // Initialize game elements.
        InitializeCharacters();
        // Order matters: InitializeLevels reads m_Items and m_Characters through their indexers,
        // so running it before InitializeCharacters or InitializeItems would throw
        // KeyNotFoundException. Chapters and icons depend on nothing loaded by the other calls.
        InitializeItems();
        InitializeLevels();
        InitializeChapters();
        InitializeActionIcons();

        // Open game save or create default.
        if (GameSave.HasGameSave() == true)
        {
            // Without a save file, the else branch creates one sized m_LevelConfigs.Count - 1. The
            // eleven configs (the arcade entry plus Level_1 to Level_10) give 10, matching the
            // story m_Index values 0 to 9 and leaving out the arcade entry. Adding a level config
            // changes this size.
            m_GameSave = GameSave.Load();
        }
        else
        {
            // Use LevelConfigs count.
            m_GameSave = new GameSave(m_LevelConfigs.Count - 1);
        }
    }

    /// <summary>
    /// Creates the four playable characters as Item objects, tags each with its CharacterType value
    /// and stores it under that key. Icons and pictures come from Resources.Load, which yields null
    /// for a missing asset rather than throwing. Calling this again replaces the entries with new
    /// objects.
    /// </summary>
    public void InitializeCharacters()
    {
        /*
         * Thief.
         */
        var thiefItem = new Item();
        thiefItem.Tag = (int)Core.CharacterType.THIEF;
        thiefItem.Name = "Flamand Rose";
        thiefItem.Description = "Il peut crocheter \nportes et fenêtres,\npercer les murs \nfissurés et couper \nles câbles éléctriques.";
        thiefItem.DescriptionOther = "Voué corps et âme\nà Mamiche,\nson ours en peluche.";
        thiefItem.Icon = Resources.Load<Material>("Characters/Menu_Thief");
        thiefItem.Picture = Resources.Load<Material>("Characters/Menu_Thief_Picture");

        // Indexer assignment adds or overwrites, so a repeated call never throws on an existing
        // key.
        m_Characters[CharacterType.THIEF] = thiefItem;

        /*
         * Engineer.
         */
        var engineerItem = new Item();
        engineerItem.Tag = (int)Core.CharacterType.ENGINEER;
        engineerItem.Name = "La Taupe";
        engineerItem.Description = "Elle détruit les murs \nfissurés à mains nues \nles explose à la \ndynamite et utilise \nla foreuse.";
        engineerItem.DescriptionOther = "Elle aime la \nchoucroute et \ntout exploser.";
        engineerItem.Icon = Resources.Load<Material>("Characters/Menu_Engineer");
        engineerItem.Picture = Resources.Load<Material>("Characters/Menu_Engineer_Picture");

        m_Characters[CharacterType.ENGINEER] = engineerItem;

        /*
         * Cameleon.
         */
        var cameleonItem = new Item();
        cameleonItem.Tag = (int)Core.CharacterType.CAMELEON;
        cameleonItem.Name = "Sir Camey Leon";
        cameleonItem.Description = "Il peut ouvrir les \nportes rétiniennes, \nse déguiser ou \nposer un donut au \nchloroforme";
        cameleonItem.DescriptionOther = "Cet ancien espion \ncollectionne les\nmasques d'animaux.";
        cameleonItem.Icon = Resources.Load<Material>("Characters/Menu_Cameleon");
        cameleonItem.Picture = Resources.Load<Material>("Characters/Menu_Cameleon_Picture");

        m_Characters[CharacterType.CAMELEON] = cameleonItem;

        /*
         * Chacker.
         */
        var chackerItem = new Item();
        chackerItem.Tag = (int)Core.CharacterType.CHACKER;
        chackerItem.Name = "Chacker";
        chackerItem.Description = "Mi-chat, mi-hacker.\nIl évite les lasers, \npirate les ordinateurs \net grimpe aux murs.";
        chackerItem.DescriptionOther = "Les pelottes de laine. \nDormir.";
        chackerItem.Icon = Resources.Load<Material>("Characters/Menu_Chacker");
        chackerItem.Picture = Resources.Load<Material>("Characters/Menu_Chacker_Picture");

        m_Characters[CharacterType.CHACKER] = chackerItem;
    }

    /// <summary>
    /// Creates one Item per ItemType with its cost, users value and stacking rules. The insertion
    /// order differs from the enum order, but lookups are by key, so it does not matter. Each tool
    /// also gets its own instantiated menu animation object, kept across scene loads and started
    /// hidden. Calling this method a second time therefore creates a second set of those objects
    /// rather than reusing the first.
    /// </summary>
    public void InitializeItems()
    {
        /*
         * Lock picking hook.
         */
        var lockPickingHook = new Item();
        lockPickingHook.Tag = (int)Core.ItemType.LOCK_PICKING_HOOK;
        lockPickingHook.Name = "CROCHET";
        lockPickingHook.Description = "Ouvre les portes et \nfenêtres fermées";
        // Users holds a CharacterType value cast to int; every tool here names one character,
        // except the helicopter and trampoline, which store 0.
        lockPickingHook.Users = (int) CharacterType.THIEF;
        lockPickingHook.Cost = 20;
        lockPickingHook.Icon = Resources.Load<Material>("Tools/Tool_Lock_Picking_Hook");
        // Instantiate makes a live copy of the loaded prefab; the cast is needed because this
        // overload returns Object. If the prefab path is missing, Resources.Load gives null and
        // Instantiate throws, stopping Core construction.
        lockPickingHook.Anim = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Tools/Tools_Animation/Menu_Lock_Picking_Hook_Animation"));
        lockPickingHook.IsUnique = false;
        // Stackable tools set StackMaximum above 1 (5 here, and 2 for the disguise, donut and
        // trampoline); every non-stackable tool in this method uses 1.
        lockPickingHook.IsStackable = true;
        lockPickingHook.StackMaximum = 5;
        // IsInGameClickable is true only for the disguise and the trapped donut.
        lockPickingHook.IsInGameClickable = false;
        // DontDestroyOnLoad is applied to the clone, not the prefab, so the animation object
        // survives scene changes; SetActive(false) keeps it hidden until code elsewhere activates
        // it.
        Object.DontDestroyOnLoad(lockPickingHook.Anim);
        lockPickingHook.Anim.SetActive(false);

        m_Items[Core.ItemType.LOCK_PICKING_HOOK] = lockPickingHook;

        /*
         * Cat paw.
         */
        var catPaw = new Item();
        catPaw.Tag = (int)Core.ItemType.CAT_PAW;
        catPaw.Name = "PATTOUNES";
        catPaw.Description = "Permet d’escalader \nun mur jusqu’à un \nrebord et d’ouvrir les \nfenêtres fermées.";
        catPaw.Users = (int)CharacterType.CHACKER;
        catPaw.Cost = 140;
        catPaw.Icon = Resources.Load<Material>("Tools/Tool_Cat_Feet");
        catPaw.Anim = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Tools/Tools_Animation/Menu_Cat_Feet_Animation"));
        // The cat paw follows the same unique pattern as the pliers, drill and drilling machine:
        // IsUnique true, not stackable, at most one.
        catPaw.IsUnique = true;
        catPaw.IsStackable = false;
        catPaw.StackMaximum = 1;
        catPaw.IsInGameClickable = false;
        Object.DontDestroyOnLoad(catPaw.Anim);
        catPaw.Anim.SetActive(false);

        m_Items[Core.ItemType.CAT_PAW] = catPaw;

        /*
         * Cutting pliers.
         */
        var cuttingPliers = new Item();
        cuttingPliers.Tag = (int)Core.ItemType.CUTTING_PLIERS;
        cuttingPliers.Name = "PINCES";
        cuttingPliers.Description = "Désactive les \npanneaux électriques";
        cuttingPliers.Users = (int)CharacterType.THIEF;
        cuttingPliers.Cost = 40;
        cuttingPliers.Icon = Resources.Load<Material>("Tools/Tool_Cutting_Pliers");
        cuttingPliers.Anim = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Tools/Tools_Animation/Menu_Cutting_Pliers_Animation"));
        cuttingPliers.IsUnique = true;
        cuttingPliers.IsStackable = false;
        cuttingPliers.StackMaximum = 1;
        cuttingPliers.IsInGameClickable = false;
        Object.DontDestroyOnLoad(cuttingPliers.Anim);
        cuttingPliers.Anim.SetActive(false);

        m_Items[Core.ItemType.CUTTING_PLIERS] = cuttingPliers;

        /*
         * Disguise.
         */
        var disguise = new Item();
        disguise.Tag = (int)Core.ItemType.DISGUISE;
        disguise.Name = "DEGUISEMENT";
        disguise.Description = "Permet de passer\nles gardes et les\ncaméras sans être \nrepéré durant \n20 secondes.";
        disguise.Users = (int)CharacterType.CAMELEON;
        disguise.Cost = 50;
        disguise.Icon = Resources.Load<Material>("Tools/Tool_Disguise");
        disguise.Anim = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Tools/Tools_Animation/Menu_Disguise_Animation"));
        disguise.IsUnique = false;
        disguise.IsStackable = true;
        disguise.StackMaximum = 2;
        disguise.IsInGameClickable = true;
        Object.DontDestroyOnLoad(disguise.Anim);
        disguise.Anim.SetActive(false);

        m_Items[Core.ItemType.DISGUISE] = disguise;

        /*
         * Drill.
         */
        var drill = new Item();
        drill.Tag = (int)Core.ItemType.DRILL;
        drill.Name = "PERCEUSE";
        drill.Description = "Détruit les murs \n"
                            + "fissurés.";
        drill.Users = (int)CharacterType.THIEF;
        drill.Cost = 60;
        drill.Icon = Resources.Load<Material>("Tools/Tool_Drill");
        drill.Anim = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Tools/Tools_Animation/Menu_Drill_Animation"));
        drill.IsUnique = true;
        drill.IsStackable = false;
        drill.StackMaximum = 1;
        drill.IsInGameClickable = false;
        Object.DontDestroyOnLoad(drill.Anim);
        drill.Anim.SetActive(false);

        m_Items[Core.ItemType.DRILL] = drill;

        /*
         * Drilling machine.
         */
        var drillingMachine = new Item();
        drillingMachine.Tag = (int)Core.ItemType.DRILLING_MACHINE;
        drillingMachine.Name = "FOREUSE";
        drillingMachine.Description = "Permet d’accéder à \ndes endroits précis \ndu niveau par le sol.";
        drillingMachine.Users = (int)CharacterType.ENGINEER;
        drillingMachine.Cost = 500;
        drillingMachine.Icon = Resources.Load<Material>("Tools/Tool_DrillingMachine");
        drillingMachine.Anim = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Tools/Tools_Animation/Menu_DrillingMachine_Animation"));
        drillingMachine.IsUnique = true;
        drillingMachine.IsStackable = false;
        drillingMachine.StackMaximum = 1;
        drillingMachine.IsInGameClickable = false;
        Object.DontDestroyOnLoad(drillingMachine.Anim);
        drillingMachine.Anim.SetActive(false);

        m_Items[Core.ItemType.DRILLING_MACHINE] = drillingMachine;

        /*
         * Dynamite.
         */
        var dynamite = new Item();
        dynamite.Tag = (int)Core.ItemType.DYNAMITE;
        dynamite.Name = "DYNAMITE";
        dynamite.Description = "Détruit n’importe \nquel mur mais\ndéclenche l’alarme.";
        dynamite.Users = (int)CharacterType.ENGINEER;
        dynamite.Cost = 300;
        dynamite.Icon = Resources.Load<Material>("Tools/Tool_Dynamite");
        dynamite.Anim = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Tools/Tools_Animation/Menu_Dynamite_Animation"));
        dynamite.IsUnique = false;
        // Dynamite is neither unique nor stackable, so StackMaximum stays 1; the helicopter uses
        // the same combination.
        dynamite.IsStackable = false;
        dynamite.StackMaximum = 1;
        dynamite.IsInGameClickable = false;
        Object.DontDestroyOnLoad(dynamite.Anim);
        dynamite.Anim.SetActive(false);

        m_Items[Core.ItemType.DYNAMITE] = dynamite;

        /*
         * Helicopter.
         */
        var helicopter = new Item();
        helicopter.Tag = (int)Core.ItemType.HELICOPTER;
        helicopter.Name = "HELICOPTERE";
        helicopter.Description = "Permet d’accéder au\nniveau par les airs.";
        // The helicopter sets no character bit, unlike the tools whose Users names a single
        // CharacterType.
        helicopter.Users = 0;
        helicopter.Cost = 600;
        helicopter.Icon = Resources.Load<Material>("Tools/Tool_Helicopter");
        helicopter.Anim = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Tools/Tools_Animation/Menu_Helicopter_Animation"));
        helicopter.IsUnique = false;
        helicopter.IsStackable = false;
        helicopter.StackMaximum = 1;
        helicopter.IsInGameClickable = false;
        Object.DontDestroyOnLoad(helicopter.Anim);
        helicopter.Anim.SetActive(false);

        m_Items[Core.ItemType.HELICOPTER] = helicopter;

        /*
         * Laxative.
         */
        var donut = new Item();
        // Tagged and stored under ItemType.LAXATIVE although the local is named donut; only the
        // key matters for GetItem and the level lists.
        donut.Tag = (int)Core.ItemType.LAXATIVE;
        donut.Name = "DONUT PIEGE";
        donut.Description = "Neutralise un\ngarde.";
        donut.Users = (int)CharacterType.CAMELEON;
        donut.Cost = 70;
        donut.Icon = Resources.Load<Material>("Tools/Tool_Donut");
        donut.Anim = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Tools/Tools_Animation/Menu_Donut_Animation"));
        donut.IsUnique = false;
        donut.IsStackable = true;
        donut.StackMaximum = 2;
        donut.IsInGameClickable = true;
        Object.DontDestroyOnLoad(donut.Anim);
        donut.Anim.SetActive(false);

        m_Items[Core.ItemType.LAXATIVE] = donut;

        /*
         * Trampoline.
         */
        var trampoline = new Item();
        trampoline.Tag = (int)Core.ItemType.TRAMPOLINE;
        trampoline.Name = "TRAMPOLINE";
        trampoline.Description = "Permet de sauter à \nl'étage supérieur.";
        trampoline.Users = 0;
        trampoline.Cost = 60;
        trampoline.Icon = Resources.Load<Material>("Tools/Tool_Trampoline");
        trampoline.Anim = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Tools/Tools_Animation/Menu_Trampoline_Animation"));
        trampoline.IsUnique = false;
        trampoline.IsStackable = true;
        trampoline.StackMaximum = 2;
        trampoline.IsInGameClickable = false;
        Object.DontDestroyOnLoad(trampoline.Anim);
        trampoline.Anim.SetActive(false);

        m_Items[Core.ItemType.TRAMPOLINE] = trampoline;
    }

    /// <summary>
    /// Builds one LevelConfig per scene name and stores it under that name: an arcade entry keyed
    /// "All" with m_Index -1, then Level_1 to Level_10 with m_Index 0 to 9. The allowed lists hold
    /// the same Item objects as m_Items and m_Characters, not copies, so both dictionaries must
    /// already be filled. Each config starts from default(LevelConfig) and has its fields set
    /// directly, so LevelConfig is a value type. GetLevelConfig therefore returns a copy, whose
    /// lists are still shared.
    /// </summary>
    public void InitializeLevels()
    {
        /*
         * Arcade.
         */
        LevelConfig arcadeLevelConfig = default(LevelConfig);

        // m_Index -1 marks the non-story entry; SaveLevel and GetStoryLevelStats test for it and
        // skip the GameSave.
        arcadeLevelConfig.m_Index     = -1;
        // "All" is also the key GetLevelConfig falls back to for any scene name not registered, so
        // removing this entry would make unknown names throw KeyNotFoundException.
        arcadeLevelConfig.m_Scene     = "All";
        arcadeLevelConfig.m_Name      = "???";
        // The arcade entry reuses the trampoline tool material as its icon.
        arcadeLevelConfig.m_Icon      = Resources.Load<Material>("Tools/Tool_Trampoline");
        arcadeLevelConfig.m_Money     = 1000;
        arcadeLevelConfig.m_ThresholdFirst = 1500;
        arcadeLevelConfig.m_ThresholdSecond = 2000;

        // The arcade entry allows all ten tools and all four characters.
        arcadeLevelConfig.m_ItemsAllowed = new List<Item>();
        arcadeLevelConfig.m_ItemsAllowed.Add(m_Items[ItemType.LOCK_PICKING_HOOK]);
        arcadeLevelConfig.m_ItemsAllowed.Add(m_Items[ItemType.CUTTING_PLIERS]);
        arcadeLevelConfig.m_ItemsAllowed.Add(m_Items[ItemType.DRILL]);
        arcadeLevelConfig.m_ItemsAllowed.Add(m_Items[ItemType.TRAMPOLINE]);
        arcadeLevelConfig.m_ItemsAllowed.Add(m_Items[ItemType.DRILLING_MACHINE]);
        arcadeLevelConfig.m_ItemsAllowed.Add(m_Items[ItemType.DYNAMITE]);
        arcadeLevelConfig.m_ItemsAllowed.Add(m_Items[ItemType.DISGUISE]);
        arcadeLevelConfig.m_ItemsAllowed.Add(m_Items[ItemType.LAXATIVE]);
        arcadeLevelConfig.m_ItemsAllowed.Add(m_Items[ItemType.HELICOPTER]);
        arcadeLevelConfig.m_ItemsAllowed.Add(m_Items[ItemType.CAT_PAW]);
        
        arcadeLevelConfig.m_CharactersAllowed = new List<Item>();
        arcadeLevelConfig.m_CharactersAllowed.Add(m_Characters[CharacterType.THIEF]);
        arcadeLevelConfig.m_CharactersAllowed.Add(m_Characters[CharacterType.ENGINEER]);
        arcadeLevelConfig.m_CharactersAllowed.Add(m_Characters[CharacterType.CAMELEON]);
        arcadeLevelConfig.m_CharactersAllowed.Add(m_Characters[CharacterType.CHACKER]);

        // Each config is stored under its own m_Scene, so the dictionary key and the config's
        // scene field always agree.
        m_LevelConfigs[arcadeLevelConfig.m_Scene] = arcadeLevelConfig;

        /*
         * Level 1: Miami 1.
         */
        LevelConfig level1 = default(LevelConfig);

        // m_Index runs 0 to 9 for Level_1 to Level_10. It is the value SaveLevel and
        // GetStoryLevelStats pass to the GameSave, and it must stay below the size computed in the
        // constructor.
        level1.m_Index = 0;
        level1.m_Scene = "Level_1";
        level1.m_Name = "Cabane #1";
        level1.m_Icon = Resources.Load<Material>("Screens/Menu_vignette_selec_level_01");
        level1.m_Money = 60;
        // In every config ThresholdFirst is below ThresholdSecond, here 19 and 39.
        level1.m_ThresholdFirst = 19;
        level1.m_ThresholdSecond = 39;

        // The early levels allow a few tools and only the thief. Later configs widen both lists,
        // up to all ten tools and all four characters in Level_9 and Level_10.
        level1.m_ItemsAllowed = new List<Item>();
        level1.m_ItemsAllowed.Add(m_Items[ItemType.LOCK_PICKING_HOOK]);
        level1.m_ItemsAllowed.Add(m_Items[ItemType.CUTTING_PLIERS]);

        level1.m_CharactersAllowed = new List<Item>();
        level1.m_CharactersAllowed.Add(m_Characters[CharacterType.THIEF]);

        // Dictionary<string, ...> uses the default ordinal, case-sensitive comparer, so
        // GetLevelConfig needs the exact scene string; "level_1" would fall back to the arcade
        // entry.
        m_LevelConfigs[level1.m_Scene] = level1;

        /*
         * Level 2: Miami 2.
         */
        LevelConfig level2 = default(LevelConfig);

        level2.m_Index = 1;
        level2.m_Scene = "Level_2";
        level2.m_Name = "Cabane #2";
        level2.m_Icon = Resources.Load<Material>("Screens/Menu_vignette_selec_level_02");
        level2.m_Money = 300;
        level2.m_ThresholdFirst = 59;
        level2.m_ThresholdSecond = 109;

        level2.m_ItemsAllowed = new List<Item>();
        level2.m_ItemsAllowed.Add(m_Items[ItemType.LOCK_PICKING_HOOK]);
        level2.m_ItemsAllowed.Add(m_Items[ItemType.CUTTING_PLIERS]);
        level2.m_ItemsAllowed.Add(m_Items[ItemType.DRILL]);
        level2.m_ItemsAllowed.Add(m_Items[ItemType.TRAMPOLINE]);

        level2.m_CharactersAllowed = new List<Item>();
        level2.m_CharactersAllowed.Add(m_Characters[CharacterType.THIEF]);

        m_LevelConfigs[level2.m_Scene] = level2;

        /*
         * Level 3: Miami 3.
         */
        LevelConfig level3 = default(LevelConfig);

        level3.m_Index = 2;
        level3.m_Scene = "Level_3";
        level3.m_Name = "Banque de Miami";
        level3.m_Icon = Resources.Load<Material>("Screens/Menu_vignette_selec_level_03");
        level3.m_Money = 400;
        level3.m_ThresholdFirst = 919;
        level3.m_ThresholdSecond = 989;

        level3.m_ItemsAllowed = new List<Item>();
        level3.m_ItemsAllowed.Add(m_Items[ItemType.LOCK_PICKING_HOOK]);
        level3.m_ItemsAllowed.Add(m_Items[ItemType.CUTTING_PLIERS]);
        level3.m_ItemsAllowed.Add(m_Items[ItemType.DRILL]);
        level3.m_ItemsAllowed.Add(m_Items[ItemType.TRAMPOLINE]);

        level3.m_CharactersAllowed = new List<Item>();
        level3.m_CharactersAllowed.Add(m_Characters[CharacterType.THIEF]);

        m_LevelConfigs[level3.m_Scene] = level3;

        /*
         * Level 4: Berlin 1.
         */
        LevelConfig level4 = default(LevelConfig);

        level4.m_Index = 3;
        level4.m_Scene = "Level_4";
        level4.m_Name = "Bankuschönn";
        level4.m_Icon = Resources.Load<Material>("Screens/Menu_vignette_selec_level_04");
        level4.m_Money = 100;
        level4.m_ThresholdFirst = 19;
        level4.m_ThresholdSecond = 39;

        level4.m_ItemsAllowed = new List<Item>();
        level4.m_ItemsAllowed.Add(m_Items[ItemType.LOCK_PICKING_HOOK]);
        level4.m_ItemsAllowed.Add(m_Items[ItemType.CUTTING_PLIERS]);
        level4.m_ItemsAllowed.Add(m_Items[ItemType.DRILL]);
        level4.m_ItemsAllowed.Add(m_Items[ItemType.TRAMPOLINE]);

        level4.m_CharactersAllowed = new List<Item>();
        level4.m_CharactersAllowed.Add(m_Characters[CharacterType.THIEF]);

        m_LevelConfigs[level4.m_Scene] = level4;

        /*
         * Level 5: Berlin 2.
         */
        LevelConfig level5 = default(LevelConfig);

        level5.m_Index = 4;
        level5.m_Scene = "Level_5";
        level5.m_Name = "Le Mur de Berlin";
        level5.m_Icon = Resources.Load<Material>("Screens/Menu_vignette_selec_level_05");
        level5.m_Money = 400;
        level5.m_ThresholdFirst = 1879;
        level5.m_ThresholdSecond = 1979;

        level5.m_ItemsAllowed = new List<Item>();
        level5.m_ItemsAllowed.Add(m_Items[ItemType.LOCK_PICKING_HOOK]);
        level5.m_ItemsAllowed.Add(m_Items[ItemType.CUTTING_PLIERS]);
        level5.m_ItemsAllowed.Add(m_Items[ItemType.TRAMPOLINE]);
        level5.m_ItemsAllowed.Add(m_Items[ItemType.DRILL]);
        level5.m_ItemsAllowed.Add(m_Items[ItemType.DYNAMITE]);

        level5.m_CharactersAllowed = new List<Item>();
        level5.m_CharactersAllowed.Add(m_Characters[CharacterType.THIEF]);
        level5.m_CharactersAllowed.Add(m_Characters[CharacterType.ENGINEER]);

        m_LevelConfigs[level5.m_Scene] = level5;

        /*
         * Level 6: Berlin 3.
         */
        LevelConfig level6 = default(LevelConfig);

        level6.m_Index = 5;
        level6.m_Scene = "Level_6";
        level6.m_Name = "Frankfortune";
        level6.m_Icon = Resources.Load<Material>("Screens/Menu_vignette_selec_level_06");
        level6.m_Money = 1000;
        level6.m_ThresholdFirst = 2889;
        level6.m_ThresholdSecond = 2989;

        level6.m_ItemsAllowed = new List<Item>();
        level6.m_ItemsAllowed.Add(m_Items[ItemType.LOCK_PICKING_HOOK]);
        level6.m_ItemsAllowed.Add(m_Items[ItemType.CUTTING_PLIERS]);
        level6.m_ItemsAllowed.Add(m_Items[ItemType.TRAMPOLINE]);
        level6.m_ItemsAllowed.Add(m_Items[ItemType.DRILL]);
        level6.m_ItemsAllowed.Add(m_Items[ItemType.DRILLING_MACHINE]);
        level6.m_ItemsAllowed.Add(m_Items[ItemType.DYNAMITE]);

        level6.m_CharactersAllowed = new List<Item>();
        level6.m_CharactersAllowed.Add(m_Characters[CharacterType.THIEF]);
        level6.m_CharactersAllowed.Add(m_Characters[CharacterType.ENGINEER]);

        m_LevelConfigs[level6.m_Scene] = level6;

        /*
         * Level 7: Berlin 4.
         */
        LevelConfig level7 = default(LevelConfig);

        level7.m_Index = 6;
        level7.m_Scene = "Level_7";
        level7.m_Name = "Aéroport de Berlin";
        level7.m_Icon = Resources.Load<Material>("Screens/Menu_vignette_selec_level_07");
        level7.m_Money = 700;
        level7.m_ThresholdFirst = 0;
        level7.m_ThresholdSecond = 79;

        level7.m_ItemsAllowed = new List<Item>();
        level7.m_ItemsAllowed.Add(m_Items[ItemType.LOCK_PICKING_HOOK]);
        level7.m_ItemsAllowed.Add(m_Items[ItemType.CUTTING_PLIERS]);
        level7.m_ItemsAllowed.Add(m_Items[ItemType.DISGUISE]);
        level7.m_ItemsAllowed.Add(m_Items[ItemType.DRILL]);
        level7.m_ItemsAllowed.Add(m_Items[ItemType.DRILLING_MACHINE]);
        level7.m_ItemsAllowed.Add(m_Items[ItemType.DYNAMITE]);
        level7.m_ItemsAllowed.Add(m_Items[ItemType.LAXATIVE]);
        level7.m_ItemsAllowed.Add(m_Items[ItemType.TRAMPOLINE]);

        level7.m_CharactersAllowed = new List<Item>();
        level7.m_CharactersAllowed.Add(m_Characters[CharacterType.THIEF]);
        level7.m_CharactersAllowed.Add(m_Characters[CharacterType.ENGINEER]);
        level7.m_CharactersAllowed.Add(m_Characters[CharacterType.CAMELEON]);

        m_LevelConfigs[level7.m_Scene] = level7;

        /*
         * Level 8: Tokyo 1.
         */
        LevelConfig level8 = default(LevelConfig);

        level8.m_Index = 7;
        level8.m_Scene = "Level_8";
        level8.m_Name = "Tapikémonmago";
        level8.m_Icon = Resources.Load<Material>("Screens/Menu_vignette_selec_level_08");
        level8.m_Money = 1000;
        level8.m_ThresholdFirst = 7009;
        level8.m_ThresholdSecond = 7139;

        level8.m_ItemsAllowed = new List<Item>();
        level8.m_ItemsAllowed.Add(m_Items[ItemType.LOCK_PICKING_HOOK]);
        level8.m_ItemsAllowed.Add(m_Items[ItemType.CUTTING_PLIERS]);
        level8.m_ItemsAllowed.Add(m_Items[ItemType.DISGUISE]);
        level8.m_ItemsAllowed.Add(m_Items[ItemType.DRILL]);
        level8.m_ItemsAllowed.Add(m_Items[ItemType.DRILLING_MACHINE]);
        level8.m_ItemsAllowed.Add(m_Items[ItemType.DYNAMITE]);
        level8.m_ItemsAllowed.Add(m_Items[ItemType.HELICOPTER]);
        level8.m_ItemsAllowed.Add(m_Items[ItemType.LAXATIVE]);
        level8.m_ItemsAllowed.Add(m_Items[ItemType.TRAMPOLINE]);

        level8.m_CharactersAllowed = new List<Item>();
        level8.m_CharactersAllowed.Add(m_Characters[CharacterType.THIEF]);
        level8.m_CharactersAllowed.Add(m_Characters[CharacterType.ENGINEER]);
        level8.m_CharactersAllowed.Add(m_Characters[CharacterType.CAMELEON]);

        m_LevelConfigs[level8.m_Scene] = level8;

        /*
         * Level 9: Tokyo 2.
         */
        LevelConfig level9 = default(LevelConfig);

        level9.m_Index = 8;
        level9.m_Scene = "Level_9";
        level9.m_Name = "Ikuzoo";
        level9.m_Icon = Resources.Load<Material>("Screens/Menu_vignette_selec_level_09");
        level9.m_Money = 1500;
        level9.m_ThresholdFirst = 1029;
        level9.m_ThresholdSecond = 1119;

        level9.m_ItemsAllowed = new List<Item>();
        level9.m_ItemsAllowed.Add(m_Items[ItemType.LOCK_PICKING_HOOK]);
        level9.m_ItemsAllowed.Add(m_Items[ItemType.CUTTING_PLIERS]);
        level9.m_ItemsAllowed.Add(m_Items[ItemType.DISGUISE]);
        level9.m_ItemsAllowed.Add(m_Items[ItemType.DRILL]);
        level9.m_ItemsAllowed.Add(m_Items[ItemType.DRILLING_MACHINE]);
        level9.m_ItemsAllowed.Add(m_Items[ItemType.DYNAMITE]);
        level9.m_ItemsAllowed.Add(m_Items[ItemType.HELICOPTER]);
        level9.m_ItemsAllowed.Add(m_Items[ItemType.LAXATIVE]);
        level9.m_ItemsAllowed.Add(m_Items[ItemType.TRAMPOLINE]);
        level9.m_ItemsAllowed.Add(m_Items[ItemType.CAT_PAW]);

        level9.m_CharactersAllowed = new List<Item>();
        level9.m_CharactersAllowed.Add(m_Characters[CharacterType.THIEF]);
        level9.m_CharactersAllowed.Add(m_Characters[CharacterType.ENGINEER]);
        level9.m_CharactersAllowed.Add(m_Characters[CharacterType.CAMELEON]);
        level9.m_CharactersAllowed.Add(m_Characters[CharacterType.CHACKER]);

        m_LevelConfigs[level9.m_Scene] = level9;

        /*
         * Level 10: Brésil.
         */
        LevelConfig level10 = default(LevelConfig);

        level10.m_Index = 9;
        level10.m_Scene = "Level_10";
        level10.m_Name = "Miamaille";
        level10.m_Icon = Resources.Load<Material>("Screens/Menu_vignette_selec_level_10");
        level10.m_Money = 2000;
        level10.m_ThresholdFirst = 19900;
        level10.m_ThresholdSecond = 20059;

        level10.m_ItemsAllowed = new List<Item>();
        level10.m_ItemsAllowed.Add(m_Items[ItemType.LOCK_PICKING_HOOK]);
        level10.m_ItemsAllowed.Add(m_Items[ItemType.CUTTING_PLIERS]);
        level10.m_ItemsAllowed.Add(m_Items[ItemType.DISGUISE]);
        level10.m_ItemsAllowed.Add(m_Items[ItemType.DRILL]);
        level10.m_ItemsAllowed.Add(m_Items[ItemType.DRILLING_MACHINE]);
        level10.m_ItemsAllowed.Add(m_Items[ItemType.DYNAMITE]);
        level10.m_ItemsAllowed.Add(m_Items[ItemType.HELICOPTER]);
        level10.m_ItemsAllowed.Add(m_Items[ItemType.LAXATIVE]);
        level10.m_ItemsAllowed.Add(m_Items[ItemType.TRAMPOLINE]);
        level10.m_ItemsAllowed.Add(m_Items[ItemType.CAT_PAW]);

        level10.m_CharactersAllowed = new List<Item>();
        level10.m_CharactersAllowed.Add(m_Characters[CharacterType.THIEF]);
        level10.m_CharactersAllowed.Add(m_Characters[CharacterType.ENGINEER]);
        level10.m_CharactersAllowed.Add(m_Characters[CharacterType.CAMELEON]);
        level10.m_CharactersAllowed.Add(m_Characters[CharacterType.CHACKER]);

        m_LevelConfigs[level10.m_Scene] = level10;
    }

    /// <summary>
    /// Groups level scene names into four chapters in play order: Level_1 to Level_3, Level_4 to
    /// Level_7, Level_8 and Level_9, and Level_10 alone. Chapters hold only names, and GetNextLevel
    /// never moves from one chapter to the next. m_Chapters is a list, so calling this again
    /// appends duplicate chapters rather than replacing them.
    /// </summary>
    public void InitializeChapters()
    {
        /*
         * Miami.
         */
        Chapter miami = new Chapter();
        miami.m_Name = "MIAMI";
        miami.m_Icon = Resources.Load<Material>("Characters/Menu_Miami");
        // These scene names must match the keys registered in InitializeLevels; nothing here
        // checks that they do.
        miami.m_LevelsName = new List<string>();
        
        miami.m_LevelsName.Add("Level_1");
        miami.m_LevelsName.Add("Level_2");
        miami.m_LevelsName.Add("Level_3");
        
        // The order of Add calls is the order in which GetNextLevel and GetParentChapter search
        // the chapters.
        m_Chapters.Add(miami);

        /*
         * Berlin.
         */
        Chapter berlin = new Chapter();
        berlin.m_Name = "BERLIN";
        berlin.m_Icon = Resources.Load<Material>("Characters/Menu_Berlin");
        berlin.m_LevelsName = new List<string>();

        berlin.m_LevelsName.Add("Level_4");
        berlin.m_LevelsName.Add("Level_5");
        berlin.m_LevelsName.Add("Level_6");
        berlin.m_LevelsName.Add("Level_7");

        m_Chapters.Add(berlin);

        /*
         * Tokyo.
         */
        Chapter tokyo = new Chapter();
        tokyo.m_Name = "TOKYO";
        tokyo.m_Icon = Resources.Load<Material>("Characters/Menu_Tokyo");
        tokyo.m_LevelsName = new List<string>();

        tokyo.m_LevelsName.Add("Level_8");
        tokyo.m_LevelsName.Add("Level_9");

        m_Chapters.Add(tokyo);

        /*
         * Don.
         */
        Chapter don = new Chapter();
        don.m_Name = "DON";
        don.m_Icon = Resources.Load<Material>("Characters/Menu_Don");
        don.m_LevelsName = new List<string>();

        // Level_10 is the only and last name in the last chapter, so GetNextLevel returns an empty
        // string there.
        don.m_LevelsName.Add("Level_10");

        m_Chapters.Add(don);
    }

    /// <summary>
    /// Loads one material per ActionType into m_ActionsIcon, covering all eighteen values. A
    /// missing asset stores null rather than failing, so GetActionIcon can return null.
    /// </summary>
    public void InitializeActionIcons()
    {
        /**
         * Climb icon.
         */
        m_ActionsIcon[ActionType.CLIMB] = Resources.Load<Material>("Actions/Action_Climb");

        /**
         * Collectable pick icon.
         */
        m_ActionsIcon[ActionType.COLLECTABLE_PICK] = Resources.Load<Material>("Actions/Action_Collectable_Pick");

        /**
         * Computer hack icon.
         */
        m_ActionsIcon[ActionType.COMPUTER_HACK] = Resources.Load<Material>("Actions/Action_Computer_Hack");

        /**
         * Drill in icon.
         */
        m_ActionsIcon[ActionType.DRILL_IN] = Resources.Load<Material>("Actions/Action_Drill_In");

        /**
         * Helicopter in icon.
         */
        m_ActionsIcon[ActionType.HELICOPTER_IN] = Resources.Load<Material>("Actions/Action_Helicopter_In");

        /**
         * Helicopter out icon.
         */
        m_ActionsIcon[ActionType.HELICOPTER_OUT] = Resources.Load<Material>("Actions/Action_Helicopter_Out");

        /**
         * Lift in icon.
         */
        m_ActionsIcon[ActionType.LIFT_IN] = Resources.Load<Material>("Actions/Action_Lift_In");

        /**
         * Lift out icon.
         */
        m_ActionsIcon[ActionType.LIFT_OUT] = Resources.Load<Material>("Actions/Action_Lift_Out");

        /**
         * Optical icon.
         */
        m_ActionsIcon[ActionType.OPTICAL] = Resources.Load<Material>("Actions/Action_Optical");

        /**
         * Piercing icon.
         */
        m_ActionsIcon[ActionType.PIERCING] = Resources.Load<Material>("Actions/Action_Piercing");

        /**
         * Plane in icon.
         */
        m_ActionsIcon[ActionType.PLANE_IN] = Resources.Load<Material>("Actions/Action_Plane_In");

        /**
         * Safe open icon.
         */
        m_ActionsIcon[ActionType.SAFE_OPEN] = Resources.Load<Material>("Actions/Action_Safe_Open");

        /**
         * Stairs down icon.
         */
        m_ActionsIcon[ActionType.STAIRS_DOWN] = Resources.Load<Material>("Actions/Action_Stairs_Down");

        /**
         * Stairs up icon.
         */
        m_ActionsIcon[ActionType.STAIRS_UP] = Resources.Load<Material>("Actions/Action_Stairs_Up");

        /**
         * Switch press icon.
         */
        m_ActionsIcon[ActionType.SWITCH_PRESS] = Resources.Load<Material>("Actions/Action_Switch_Press");

        /**
         * Trampoline jump icon.
         */
        m_ActionsIcon[ActionType.TRAMPOLINE_JUMP] = Resources.Load<Material>("Actions/Action_Trampoline_Jump");

        /**
         * Van in icon.
         */
        m_ActionsIcon[ActionType.VAN_IN] = Resources.Load<Material>("Actions/Action_Van_In");

        /**
         * Wall break icon.
         */
        m_ActionsIcon[ActionType.WALL_BREAK] = Resources.Load<Material>("Actions/Action_Wall_Break");
    }

    /// <summary>
    /// Get level config by scene's name.
    /// </summary>
    public LevelConfig GetLevelConfig(string sceneName)
    {
        // Any name that is not registered falls back to the arcade config under "All"; for example
        // "Menu" returns the config with m_Index -1. A null sceneName makes ContainsKey throw
        // ArgumentNullException.
        if (m_LevelConfigs.ContainsKey(sceneName) == true)
        {
            return m_LevelConfigs[sceneName];
        }
        else
        {
            return m_LevelConfigs["All"];
        }
    }

    /// <summary>
    /// Save a level by its scene name.
    /// </summary>
    public void SaveLevel(string sceneName, bool bonus, bool kiss, int money, float time)
    {
        // Both unknown scenes and the arcade scene resolve to m_Index -1 and are not recorded
        // here; arcade results go through SaveArcadeLevel instead.
        LevelConfig level = GetLevelConfig(sceneName);

        if (level.m_Index != -1)
        {
            // This only hands the result to the GameSave object; nothing here calls Save, which
            // happens only through SaveGame.
            m_GameSave.SaveLevel(level.m_Index, bonus, kiss, money, time);
        }
    }

    /// <summary>
    /// Save an arcade level
    /// </summary>
    public void SaveArcadeLevel(int money, float time)
    {
        // Passes straight to the GameSave with no scene lookup and no index check.
        m_GameSave.SaveArcadeLevelScore(money, time);
    }

    /// <summary>
    /// Save the game.
    /// </summary>
    public void SaveGame()
    {
        // Calls GameSave.Save, the GameSave whose FILE_NAME the constructor set before loading or
        // creating it.
        m_GameSave.Save();
    }

    /// <summary>
    /// Return story level stats given its scene name.
    /// </summary>
    public StoryLevelStats GetStoryLevelStats(string sceneName)
    {
        LevelConfig level = GetLevelConfig(sceneName);

        if (level.m_Index != -1)
        {
            // Level_3, for example, resolves to m_Index 2 and returns the stats stored in that
            // slot.
            return m_GameSave.GetStoryLevelSave(level.m_Index);
        }

        // Reached for the arcade entry and for any unregistered scene name, since both resolve to
        // index -1; callers must handle null.
        return null;
    }

    /// <summary>
    /// Return arcade level stats.
    /// </summary>
    public ArcadeLevelStats[] GetArcadeLevelStats()
    {
        // Returns whatever the GameSave's ArcadeLevelStats property gives, with no lookup by
        // level.
        return m_GameSave.ArcadeLevelStats;
    }

    /// <summary>
    /// Get action icon from enum.
    /// </summary>
    public Material GetActionIcon(ActionType actionType)
    {
        // Every ActionType value has a key, so this indexer does not throw for a defined value,
        // but the stored material may be null if its resource was missing.
        return m_ActionsIcon[actionType];
    }

    /// <summary>
    /// Get item from enum.
    /// </summary>
    public Item GetItem(ItemType itemType)
    {
        // Throws KeyNotFoundException for ItemType.ITEMS_COUNT or any cast int outside 0 to 9,
        // since only the ten tools are keys.
        return m_Items[itemType];
    }

    /// <summary>
    /// Returns the shared character Item for the given type. A value that is not one of the four
    /// defined flags, such as THIEF | ENGINEER (3), is not a key and throws KeyNotFoundException.
    /// </summary>
    public Item GetCharacter(CharacterType characterType)
    {
        return m_Characters[characterType];
    }

    /// <summary>
    /// Get the next level name in game. 
    /// </summary>
    public string GetNextLevel()
    {
        // Scans the chapters in order for the name of the currently loaded scene and returns the
        // name after it in the same chapter. Level_2 gives Level_3, while Level_3, the last of its
        // chapter, gives an empty string instead of Level_4.
        for (int i = 0; i < m_Chapters.Count; ++i)
        {
            // Find index of level in chapters list.
            int levelIndex = m_Chapters[i].m_LevelsName.IndexOf(Application.loadedLevelName);

            // Level name found in this chapter.
            if (levelIndex != -1)
            {
                // We found the right chapter. The next level is the name with index + 1.
                // Return empty if no more level.
                return (levelIndex + 1 < m_Chapters[i].m_LevelsName.Count)
                        ? m_Chapters[i].m_LevelsName[levelIndex + 1]
                        : string.Empty;
            }
        }

        // Reached when the loaded scene is in no chapter, such as the arcade scene or any scene
        // not listed by InitializeChapters.
        return string.Empty;
    }

    /// <summary>
    /// Get name of chapter given one of its level name.
    /// </summary>
    public Chapter GetParentChapter(string levelName)
    {
        // Returns the first chapter whose name list contains levelName; for example Level_6 gives
        // the BERLIN chapter, and a name in no chapter returns null.
        for (int i = 0; i < m_Chapters.Count; ++i)
        {
            // Find index of level in chapters list.
            int levelIndex = m_Chapters[i].m_LevelsName.IndexOf(levelName);

            if (levelIndex != -1)
            {
                return m_Chapters[i];
            }
        }

        return null;
    }

    /**
     * GETTERS and SETTERS
     */
    
    public IList<Chapter> Chapters
    {
        get
        {
            // The live list is returned, not a copy, so a caller that adds or removes entries
            // changes what GetNextLevel and GetParentChapter search.
            return m_Chapters;
        }
    }

    /// <summary>
    /// Builds the single Core on first read and returns the same object on every later read. The
    /// constructor is private, so this getter is the only place one is created. The Initialize
    /// methods stay public on the returned instance.
    /// </summary>
    public static Core Instance
	{
		get
		{
            // Construction happens inside this check, so the first read also runs every
            // Resources.Load and Instantiate call in the Initialize methods and the save load, and
            // that cost falls on whichever code reads Instance first.
            if (m_Core == null)
                m_Core = new Core();
			return m_Core;
		}
	}

}
