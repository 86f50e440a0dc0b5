// Stand-in for part of the Unity engine: rendering state only, nothing is drawn. Renderer and
// MeshRenderer (with Unity's per-renderer material instances), Material, Texture, Texture2D,
// Mesh, MeshFilter, TextMesh, Light, GUIText, Camera (orthographic screen <-> world mapping)
// and ParticleSystem.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool m_Enabled = true;
        // Replaced, never written in place, so a copy of this renderer never shares changes.
        private Material[] m_Materials = new Material[0];

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                Material[] materials = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
                materials[0] = value;
                m_Materials = materials;
            }
        }

        // For the host: a renderer with several materials (the scripts read materials[1]).
        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        // The first get turns the shared material into this renderer's own copy.
        public Material material
        {
            get { return m_Materials.Length > 0 ? Instance(0) : null; }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                    Instance(i);
                return (Material[])m_Materials.Clone();
            }
        }

        // The world box of a unit quad (-0.5..0.5 in x and y) under this transform.
        public Bounds bounds
        {
            // Unity takes this box from the mesh that is actually drawn. Here any mesh is ignored
            // and the quad is always one unit square, so a renderer whose quad lies in the xy
            // plane has a box of zero depth.
            get
            {
                Vector3 position = transform.position;
                Vector3 scale = transform.lossyScale;
                Quaternion rotation = transform.rotation;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
                for (int i = 0; i < 4; i++)
                {
                    Vector3 corner = new Vector3((i % 2 == 0 ? -0.5f : 0.5f) * scale.x, (i < 2 ? -0.5f : 0.5f) * scale.y, 0f);
                    Vector3 p = position + rotation * corner;
                    min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                    max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        private Material Instance(int index)
        {
            Material shared = m_Materials[index];
            if ((object)shared == null || ReferenceEquals(shared.m_InstanceOwner, this))
                return shared;
            Material instance = new Material(shared);
            instance.name = shared.name + " (Instance)";
            instance.m_InstanceOwner = this;
            Material[] materials = (Material[])m_Materials.Clone();
            materials[index] = instance;
            m_Materials = materials;
            return instance;
        }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        // The renderer whose own copy this is (see Renderer.material).
        internal Renderer m_InstanceOwner;

        private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_Floats = new Dictionary<string, float>(source.m_Floats);
        }

        // "_Color", white until set.
        public Color color
        {
            get
            {
                Color value;
                return m_Colors.TryGetValue("_Color", out value) ? value : Color.white;
            }
            set { m_Colors["_Color"] = value; }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Texture GetTexture(string propertyName)
        {
            Texture value;
            return m_Textures.TryGetValue(propertyName, out value) ? value : null;
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            m_Textures[propertyName] = texture;
        }

        public float GetFloat(string propertyName)
        {
            float value;
            return m_Floats.TryGetValue(propertyName, out value) ? value : 0f;
        }

        public void SetFloat(string propertyName, float value)
        {
            m_Floats[propertyName] = value;
        }

        // The shader is taken to have _Color and _MainTex; any other property exists once set.
        public bool HasProperty(string propertyName)
        {
            return propertyName == "_Color" || propertyName == "_MainTex"
                || m_Colors.ContainsKey(propertyName) || m_Textures.ContainsKey(propertyName)
                || m_Floats.ContainsKey(propertyName);
        }
    }

    public class Texture : Object
    {
    }

    public sealed class Texture2D : Texture
    {
        private readonly int m_Width;
        private readonly int m_Height;
        // Row by row from the bottom left; a new texture is transparent black.
        private readonly Color[] m_Pixels;

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color[width * height];
        }

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }

        // Coordinates outside the texture are clamped to its edge.
        public Color GetPixel(int x, int y)
        {
            return m_Pixels[Index(x, y)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            m_Pixels[Index(x, y)] = color;
        }

        public Color[] GetPixels()
        {
            return (Color[])m_Pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length < m_Pixels.Length)
                throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, m_Pixels, m_Pixels.Length);
        }

        // Would upload the pixels to the graphics card; the pixels above are already current.
        public void Apply()
        {
        }

        private int Index(int x, int y)
        {
            x = Math.Max(0, Math.Min(m_Width - 1, x));
            y = Math.Max(0, Math.Min(m_Height - 1, y));
            return y * m_Width + x;
        }
    }

    public sealed class Mesh : Object
    {
        // The filter whose own copy this is (see MeshFilter.mesh).
        internal MeshFilter m_InstanceOwner;

        private Vector3[] m_Vertices = new Vector3[0];
        private Vector3[] m_Normals = new Vector3[0];
        private Vector2[] m_UV = new Vector2[0];
        private int[] m_Triangles = new int[0];

        public Mesh()
        {
        }

        // Arrays are copied in and out, as Unity does.
        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set
            {
                Vector3[] v = value ?? new Vector3[0];
                foreach (int index in m_Triangles)
                {
                    if (index >= v.Length)
                    {
                        Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
                        return;
                    }
                }
                // A new vertex count resizes the other vertex attributes that the mesh has.
                if (v.Length != m_Vertices.Length)
                {
                    if (m_Normals.Length > 0)
                        Array.Resize(ref m_Normals, v.Length);
                    if (m_UV.Length > 0)
                        Array.Resize(ref m_UV, v.Length);
                }
                m_Vertices = (Vector3[])v.Clone();
            }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])m_Normals.Clone(); }
            set
            {
                Vector3[] v = value ?? new Vector3[0];
                if (v.Length != 0 && v.Length != m_Vertices.Length)
                {
                    Debug.LogError("Mesh.normals is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
                    return;
                }
                m_Normals = (Vector3[])v.Clone();
            }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_UV.Clone(); }
            set
            {
                Vector2[] v = value ?? new Vector2[0];
                if (v.Length != 0 && v.Length != m_Vertices.Length)
                {
                    Debug.LogError("Mesh.uv is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
                    return;
                }
                m_UV = (Vector2[])v.Clone();
            }
        }

        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set
            {
                int[] v = value ?? new int[0];
                if (v.Length % 3 != 0)
                {
                    Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
                    return;
                }
                foreach (int index in v)
                {
                    if (index < 0 || index >= m_Vertices.Length)
                    {
                        Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
                        return;
                    }
                }
                m_Triangles = (int[])v.Clone();
            }
        }

        internal Mesh Copy()
        {
            Mesh copy = new Mesh();
            copy.name = name + " Instance";
            copy.m_Vertices = m_Vertices;
            copy.m_Normals = m_Normals;
            copy.m_UV = m_UV;
            copy.m_Triangles = m_Triangles;
            return copy;
        }
    }

    public sealed class MeshFilter : Component
    {
        private Mesh m_Mesh;

        // The first get gives this filter its own copy of an assigned (shared) mesh, or a new
        // empty mesh if none; later gets return that same copy.
        public Mesh mesh
        {
            get
            {
                if ((object)m_Mesh == null)
                {
                    m_Mesh = new Mesh();
                    m_Mesh.m_InstanceOwner = this;
                }
                else if (!ReferenceEquals(m_Mesh.m_InstanceOwner, this))
                {
                    m_Mesh = m_Mesh.Copy();
                    m_Mesh.m_InstanceOwner = this;
                }
                return m_Mesh;
            }
            set { m_Mesh = value; }
        }
    }

    public sealed class TextMesh : Component
    {
        private string m_Text = "";
        private Color m_Color = Color.white;
        private int m_FontSize;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        // 0 = the font's own size.
        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }
    }

    public sealed class Light : Behaviour
    {
        private int m_CullingMask = -1;

        public int cullingMask
        {
            get { return m_CullingMask; }
            set { m_CullingMask = value; }
        }
    }

    public sealed class GUIText : Behaviour
    {
        private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }

    public sealed class Camera : Behaviour
    {
        private bool m_Orthographic;
        private float m_OrthographicSize = 5f;
        private float m_Aspect;
        private bool m_AspectSet;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.gameObject.activeInHierarchy && camera.gameObject.tag == "MainCamera")
                        return camera;
                }
                return null;
            }
        }

        public bool orthographic
        {
            get { return m_Orthographic; }
            set { m_Orthographic = value; }
        }

        // Half the view height in world units.
        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        // Width over height: the screen's, unless set.
        public float aspect
        {
            get
            {
                if (m_AspectSet)
                    return m_Aspect;
                // Unity derives the default from the camera's own pixel rectangle. Here it always
                // comes from the whole screen, so a camera drawn into part of the screen gets the
                // full screen's aspect, 1280/720 = 1.78 by default.
                return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
            }
            set
            {
                m_Aspect = value;
                m_AspectSet = true;
            }
        }

        // Only the orthographic projection is modelled (every camera of the game is orthographic).
        // Screen pixels run from (0, 0) at the bottom left to (Screen.width, Screen.height) at the
        // top right; z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = m_OrthographicSize;
            float halfWidth = halfHeight * aspect;
            Vector3 local = new Vector3((position.x / Screen.width * 2f - 1f) * halfWidth,
                                        (position.y / Screen.height * 2f - 1f) * halfHeight,
                                        position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float halfHeight = m_OrthographicSize;
            float halfWidth = halfHeight * aspect;
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / halfWidth + 1f) * 0.5f * Screen.width,
                               (local.y / halfHeight + 1f) * 0.5f * Screen.height,
                               local.z);
        }
    }

    public sealed class ParticleSystem : Component
    {
        private bool m_IsPlaying;
        private bool m_EnableEmission = true;

        /// <summary>
        /// Stays true until Stop is called. In Unity, a non-looping system stops playing by itself
        /// once its duration has passed and its particles are gone, so code that waits for
        /// isPlaying to turn false waits forever here.
        /// </summary>
        public bool isPlaying { get { return m_IsPlaying; } }

        /// <summary>
        /// Only stored: no particles are simulated here, so turning emission off changes nothing
        /// else. In Unity, it stops new particles from being spawned.
        /// </summary>
        public bool enableEmission
        {
            get { return m_EnableEmission; }
            set { m_EnableEmission = value; }
        }

        // Like Unity, Play and Stop also act on the particle systems of the children.
        public void Play()
        {
            m_IsPlaying = true;
            foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                child.m_IsPlaying = true;
        }

        public void Stop()
        {
            m_IsPlaying = false;
            foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                child.m_IsPlaying = false;
        }
    }
}
