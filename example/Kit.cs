// Small helpers the scene builders share: an object with its place, colliders, a blank sprite,
// text, a sound, a quad mesh. Art is missing: every material is a blank placeholder.
using UnityEngine;

public static class Kit
{
    // A new object under parent (a root without one) at the local position (x, y, z).
    public static GameObject Node(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    public static BoxCollider2D Box(GameObject go, float width = 1f, float height = 1f)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    public static CircleCollider2D Trigger(GameObject go, float radius)
    {
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        circle.isTrigger = true;
        return circle;
    }

    // A renderer with that many blank materials, named after the object.
    public static MeshRenderer Sprite(GameObject go, int materials = 1)
    {
        MeshRenderer renderer = go.AddComponent<MeshRenderer>();
        Material[] blank = new Material[materials];
        for (int i = 0; i < materials; i++)
            blank[i] = new Material { name = go.name + (i == 0 ? "" : "_" + i) };
        renderer.sharedMaterials = blank;
        return renderer;
    }

    public static TextMesh Text(GameObject go, string text = "")
    {
        TextMesh mesh = go.AddComponent<TextMesh>();
        mesh.text = text;
        Sprite(go);
        return mesh;
    }

    // A child named after the sound, with a clip of that length.
    public static AudioSource Sound(Transform parent, string name, float length = 1f, bool loop = false)
    {
        AudioSource source = Node(name, parent).AddComponent<AudioSource>();
        source.clip = new AudioClip { name = name, length = length };
        source.loop = loop;
        return source;
    }

    // A unit quad: 4 vertices and their uvs, as the doors and lifts scroll them.
    public static MeshFilter Quad(GameObject go)
    {
        MeshFilter filter = go.AddComponent<MeshFilter>();
        Mesh mesh = new Mesh();
        mesh.vertices = new[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) };
        mesh.uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
        mesh.triangles = new[] { 0, 2, 1, 2, 3, 1 };
        filter.mesh = mesh;
        return filter;
    }
}
