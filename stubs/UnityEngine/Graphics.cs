// Stand-in for UnityEngine's rendering, animation, audio and 2D physics components: Camera (an
// orthographic view), Animator, AudioSource/AudioClip, Texture2D (pixels kept in memory), Sprite,
// Material/Shader (values kept in a dictionary), Renderer/SpriteRenderer/MeshRenderer, Collider2D/BoxCollider2D/
// Collision2D. Nothing is drawn or played; the state the scripts read back is kept.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            // Takes the first enabled Camera on an active object with no tag check, whereas
            // Unity's Camera.main takes only an enabled camera tagged MainCamera.
            get { return PlayerLoop.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }
        float Aspect { get { return (float)Screen.width / Screen.height; } }
        /// <summary>
        /// Both conversions treat the camera as orthographic and unrotated; the z returned here is
        /// v.z itself, where Unity returns the camera's z plus v.z for such a camera.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * Aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, v.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (2 * orthographicSize * Aspect) + 0.5f) * Screen.width,
                ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
        }
    }

    public struct AnimatorStateInfo
    {
        /// <summary>
        /// Always one second, whatever the state, where Unity gives the length of the state's clip.
        /// </summary>
        public float length { get { return 1f; } }
    }

    // Keeps the state played and the parameters set; there are no clips, so a state lasts one second.
    public sealed class Animator : Behaviour
    {
        internal string state;
        // Set by the player's scene table: state -> the method its clip's animation event calls on the
        // scripts of the animator's object when the state ends.
        public static readonly Dictionary<string, string> Events = new Dictionary<string, string>();
        public void Play(string stateName)
        {
            state = stateName;
            string method;
            if (Events.TryGetValue(stateName, out method))
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                    if (PlayerLoop.FindMethod(mb.GetType(), method, null, false) != null) mb.Invoke(method, 1f);
        }
        public void Stop() { state = null; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
    }

    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Stays true until Stop even for a clip that does not loop; in Unity isPlaying turns false
        /// when such a clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        Color[] Pixels { get { return pixels ?? (pixels = Enumerable.Repeat(Color.white, width * height).ToArray()); } }
        public Color GetPixel(int x, int y) { return Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = color; }
        public void Apply(bool updateMipmaps = true) { }

        // Takes the size of a PNG or JPEG image; the pixels are not decoded.
        public bool LoadImage(byte[] data)
        {
            if (data.Length > 24 && data[0] == 0x89 && data[1] == 'P')
            {
                width = Int(data, 16, 4); height = Int(data, 20, 4); pixels = null;
                return true;
            }
            for (int i = 2; data.Length > 1 && data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length; i += 2 + Int(data, i + 2, 2))
                if (data[i] == 0xFF && data[i + 1] >= 0xC0 && data[i + 1] <= 0xC2)
                {
                    height = Int(data, i + 5, 2); width = Int(data, i + 7, 2); pixels = null;
                    return true;
                }
            return false;
        }
        static int Int(byte[] b, int at, int n) { int v = 0; for (int i = 0; i < n; i++) v = v << 8 | b[at + i]; return v; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot argument is ignored here, while Unity keeps it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
        }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Never returns null, unlike Unity, which returns null for a shader name it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        internal Dictionary<string, float> floats = new Dictionary<string, float>();
        internal Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Vector2 mainTextureScale { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Material(Shader shader) { }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Collider2D : Behaviour { }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        // Overlap of the two boxes in the plane, from the transforms' positions and scales.
        internal static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position, sa = a.transform.lossyScale, sb = b.transform.lossyScale;
            return Mathf.Abs(pa.x - pb.x) * 2 < Mathf.Abs(a.size.x * sa.x) + Mathf.Abs(b.size.x * sb.x)
                && Mathf.Abs(pa.y - pb.y) * 2 < Mathf.Abs(a.size.y * sa.y) + Mathf.Abs(b.size.y * sb.y);
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }
}
