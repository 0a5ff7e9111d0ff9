// Stands in for Unity's visual components and assets (animation, audio, physics, rendering, IMGUI): they only hold their values.
namespace UnityEngine
{
    public class Animation : Behaviour { public void Play() { } }
    public class Animator : Behaviour
    {
        public bool applyRootMotion;
        public RuntimeAnimatorController runtimeAnimatorController;
        public void SetTrigger(string name) { }
        public void ResetTrigger(string name) { }
    }
    public class RuntimeAnimatorController : Object { }
    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() { }
        public void Pause() { }
        public void UnPause() { }
    }
    public class Collider : Component { }
    public class BoxCollider : Collider { }
    public class Collider2D : Behaviour { }
    public class Rigidbody : Component
    {
        public bool isKinematic, freezeRotation;
        public void AddRelativeForce(Vector3 force) { }
    }
    public class Rigidbody2D : Component { }
    public class Canvas : Behaviour { }
    public class CanvasGroup : Behaviour { public float alpha = 1; }
    public class ParticleSystem : Component { public Color startColor = Color.white; }

    public class Shader : Object { }
    public class Texture : Object { public int width = 1, height = 1; }
    public enum TextureFormat { RGBA32 = 4 }
    public class Texture2D : Texture
    {
        internal Texture2D() { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
        /// <summary>
        /// Stores nothing in this stub, whereas Unity's SetPixel writes the pixel for Apply to
        /// upload.
        /// </summary>
        public void SetPixel(int x, int y, Color color) { }
        public void Apply() { }
    }
    public class Sprite : Object
    {
        /// <summary>
        /// Returns an empty sprite and ignores its arguments, unlike Unity, which builds one from
        /// the texture area.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
    }
    public class Material : Object
    {
        internal Renderer owner;
        public Color color = Color.white;
        public Texture mainTexture;
        public Shader shader;
        internal Material() { }
        public Material(Material source) { if (source != null) { color = source.color; mainTexture = source.mainTexture; shader = source.shader; } }
    }
    public class Renderer : Component
    {
        Material _material;
        Material[] _materials;
        public Bounds bounds;
        public Material material
        {
            get { if (_material == null || _material.owner != this) _material = new Material(_material) { owner = this }; return _material; }
            set { _material = value; _materials = null; }
        }
        public Material[] materials { get { return _materials ?? new[] { material }; } set { _materials = value; } }
    }
    public class MeshRenderer : Renderer { }

    public enum FontStyle { Normal, Bold }
    public class GUIContent { public string text; public GUIContent(string text) { this.text = text; } }
    public class GUIStyleState { public Color textColor; }
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public float fixedHeight;
        public int fontSize;
        public FontStyle fontStyle;
        public bool richText;
        public GUIStyle() { }
        /// <summary>
        /// Leaves normal, and so textColor, fresh here, whereas Unity's copy takes every setting.
        /// </summary>
        public GUIStyle(GUIStyle other) { fixedHeight = other.fixedHeight; fontSize = other.fontSize; fontStyle = other.fontStyle; richText = other.richText; }
    }
    public class GUISkin { public GUIStyle label = new GUIStyle(); }
    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;
        public static GUISkin skin = new GUISkin();
        public static void DrawTexture(Rect position, Texture image) { }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { }
    }
    /// <summary>
    /// Always returns a 100-wide rect at 0,0 here, whereas Unity reserves space in the current
    /// layout.
    /// </summary>
    public static class GUILayoutUtility { public static Rect GetRect(GUIContent content, GUIStyle style) { return new Rect(0, 0, 100, style.fixedHeight); } }
}
