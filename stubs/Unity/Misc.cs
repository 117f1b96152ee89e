// Stand-in for Unity's plain components and assets (UnityEngine): renderers, colliders, rigidbody, audio, camera, animation, textures, sprites, asset bundles.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material own;

        public bool enabled { get; set; } = true;

        /// <summary>This renderer's own material (a copy is made on first use, as in Unity).</summary>
        public Material material
        {
            get => ReferenceEquals(own?.owner, this) ? own : own = new Material(own) { owner = this };
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class Material : Object
    {
        internal Renderer owner;

        public Material(Material source)
        {
            if ((object)source != null) color = source.color;
        }

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public enum ForceMode
    {
        VelocityChange = 2
    }

    public class Rigidbody : Component
    {
        /// <summary>No physics runs.</summary>
        public void AddForce(Vector3 force, ForceMode mode) { }
    }

    public class AudioSource : Behaviour
    {
        public void Play() { }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first active object tagged "MainCamera" that has a Camera.</summary>
        public static Camera main
        {
            get => Engine.Objects.Find(go => go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null)?.GetComponent<Camera>();
        }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
    }

    public class Animation : Behaviour { }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        public int width { get; }
        public int height { get; }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite();
    }

    /// <summary>Holds nothing: the AssetBundleManager stand-in never yields a bundle.</summary>
    public class AssetBundle : Object
    {
        public Object LoadAsset(string name) => null;
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
