// The Unity player's part, on the engine stand-in: loads the first scene, runs frames and turns
// commands (one a line) into touches, keys and waits; `dump` prints the screen in words.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Host
{
    public const int ScreenWidth = 1280;
    public const int ScreenHeight = 720;

    // Real time that passes after each tap, slide, pinch or key, as a player would pause.
    public static float SettleSeconds = 0.5f;

    public static string DefaultSaveFolder
    {
        get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".heist-save"); }
    }

    // A fresh engine with every scene registered, the save in that folder, the first scene loaded.
    public static void Start(string scene, string saveFolder)
    {
        Player.Reset();
        Screen.width = ScreenWidth;
        Screen.height = ScreenHeight;
        Directory.CreateDirectory(saveFolder);
        Application.persistentDataPath = saveFolder;
        Scenes.Register();
        Player.LoadScene(scene ?? Player.SceneNames[0]);
        Player.Step();
    }

    public static void Run(TextReader input)
    {
        string line;
        while (!Player.QuitRequested && (line = input.ReadLine()) != null)
        {
            try
            {
                if (!Execute(line))
                    break;
            }
            catch (ArgumentException e)
            {
                // A mistyped path or key: said, and the run goes on.
                Console.WriteLine(e.Message);
            }
        }
    }

    // Runs one command; false for `quit`.
    public static bool Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return true;
        Console.WriteLine("> " + line.Trim());
        switch (words[0])
        {
            case "tap":
                // A path may hold spaces ("Anchor A", "Ending Zone").
                float x;
                Vector2 point = words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    ? new Vector2(x, Number(words[2])) : ScreenPoint(string.Join(" ", words, 1, words.Length - 1));
                Touch(1, point);
                break;
            case "slide":
                Slide(new Vector2(Number(words[1]), Number(words[2])), new Vector2(Number(words[3]), Number(words[4])));
                break;
            case "pinch":
                Pinch(words.Length > 1 ? Number(words[1]) : 2f);
                break;
            case "key":
                Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), words.Length > 2 ? Number(words[2]) : 0f);
                break;
            case "wait":
                Player.Run(Number(words[1]));
                break;
            case "dump":
                Console.Write(Dump(words.Length > 1 ? string.Join(" ", words, 1, words.Length - 1) : null));
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
        return true;
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // An angle to a tenth of a degree, never "-0".
    static double Degrees(float angle)
    {
        return Math.Round(angle, 1) + 0.0;
    }

    // One finger down for that many frames, then lifted.
    public static void Touch(int frames, Vector2 point)
    {
        Input.SetTouches(point);
        for (int i = 0; i < frames; i++)
            Player.Step();
        Input.SetTouches();
        Player.Run(SettleSeconds);
    }

    // A key pressed for one frame and held that many seconds more, then released.
    public static void Key(KeyCode key, float seconds = 0f)
    {
        Input.SetKey(key, true);
        Player.Step();
        Player.Run(seconds);
        Input.SetKey(key, false);
        Player.Run(SettleSeconds);
    }

    public static void Tap(string path)
    {
        Touch(1, ScreenPoint(path));
    }

    public static void Slide(Vector2 from, Vector2 to)
    {
        const int frames = 10;
        for (int i = 0; i <= frames; i++)
        {
            Input.SetTouches(Vector2.Lerp(from, to, (float)i / frames));
            Player.Step();
        }
        Input.SetTouches();
        Player.Run(SettleSeconds);
    }

    // Two fingers around the screen's centre, their distance multiplied by factor.
    public static void Pinch(float factor)
    {
        const int frames = 10;
        Vector2 centre = new Vector2(ScreenWidth / 2, ScreenHeight / 2);
        for (int i = 0; i <= frames; i++)
        {
            float half = 100f * Mathf.Lerp(1f, factor, (float)i / frames);
            Input.SetTouches(centre - new Vector2(half, 0f), centre + new Vector2(half, 0f));
            Player.Step();
        }
        Input.SetTouches();
        Player.Run(SettleSeconds);
    }

    // Screen pixels of an active object: its collider's centre, else its position.
    public static Vector2 ScreenPoint(string path)
    {
        GameObject target = Find(path);
        if (target == null)
            throw new ArgumentException("no active object " + path);
        Collider2D collider = target.collider2D;
        Vector3 world = collider != null ? collider.bounds.center : target.transform.position;
        return Camera.main.WorldToScreenPoint(world);
    }

    // A path from a root ("HUD/Pause"), or a name anywhere in the scene.
    public static GameObject Find(string path)
    {
        foreach (GameObject go in Player.SceneObjects())
        {
            if (go.activeInHierarchy && (PathOf(go) == path || PathOf(go).EndsWith("/" + path)))
                return go;
        }
        return null;
    }

    public static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
            path = t.name + "/" + path;
        return path;
    }

    // The active objects under path (the whole scene without one), a line each, with what a
    // player would see or hear of them.
    public static string Dump(string path)
    {
        StringBuilder text = new StringBuilder();
        foreach (GameObject go in Player.SceneObjects())
        {
            string name = PathOf(go);
            if (!go.activeInHierarchy || (path != null && name != path && !name.StartsWith(path + "/")))
                continue;
            Vector3 p = go.transform.position;
            text.Append(name).Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", p.x, p.y));
            Vector3 turn = go.transform.localEulerAngles, scale = go.transform.localScale;
            if (turn != Vector3.zero)
                text.Append(string.Format(CultureInfo.InvariantCulture, " turned ({0:0.#}, {1:0.#}, {2:0.#})", Degrees(turn.x), Degrees(turn.y), Degrees(turn.z)));
            if (scale != Vector3.one)
                text.Append(string.Format(CultureInfo.InvariantCulture, " scale ({0:0.##}, {1:0.##})", scale.x, scale.y));
            TextMesh mesh = go.GetComponent<TextMesh>();
            if (mesh != null)
                text.Append(" text=\"").Append((mesh.text ?? "").Replace("\n", "\\n")).Append('"');
            // A renderer shows the materials that are not fully transparent.
            Renderer renderer = go.renderer;
            if (renderer != null)
            {
                List<string> seen = new List<string>();
                foreach (Material material in renderer.sharedMaterials)
                {
                    if (material != null && material.color.a > 0f)
                        seen.Add(material.name);
                }
                text.Append(renderer.enabled && seen.Count > 0 ? " shown" : " hidden").Append(seen.Count > 0 ? " [" + string.Join(", ", seen) + "]" : "");
            }
            Animator animator = go.GetComponent<Animator>();
            string bools = animator != null ? string.Join(", ", animator.TrueBools) : "";
            if (bools != "")
                text.Append(" {").Append(bools).Append('}');
            AudioSource audio = go.audio;
            if (audio != null && audio.isPlaying)
                text.Append(string.Format(CultureInfo.InvariantCulture, audio.volume < 1f ? " playing(pitch {0:0.##}, volume {1:0.##})" : " playing(pitch {0:0.##})", audio.pitch, audio.volume));
            ParticleSystem particles = go.particleSystem;
            if (particles != null && particles.isPlaying && particles.enableEmission)
                text.Append(" particles");
            Camera camera = go.camera;
            if (camera != null)
                text.Append(string.Format(CultureInfo.InvariantCulture, " size {0:0.##}", camera.orthographicSize));
            text.Append('\n');
        }
        return text.ToString();
    }
}
