// Stand-in for the Unity engine's renderer, camera, animation, particle and collider components: nothing is
// drawn or simulated. A camera renders only its background colour into its target texture, textures hold real
// pixels, and Animator, ParticleSystem, Shader and CanvasRenderer keep what they were given.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        const float orthographicSize = 5;

        public static Camera main
        {
            get { return Host.SceneObjects().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        public Color backgroundColor { get; set; }
        public RenderTexture targetTexture { get; set; }
        /// <summary>
        /// Always the screen size, even when a targetTexture is set, unlike Unity, where a camera
        /// rendering into a texture reports that texture's size.
        /// </summary>
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public void Render()
        {
            if (targetTexture != null)
                for (int i = 0; i < targetTexture.pixels.Length; i++) targetTexture.pixels[i] = backgroundColor;
        }

        // A plain orthographic mapping around the camera's position.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // The size is fixed at 5 and the camera's rotation and viewport are ignored, unlike
            // Unity, which uses the camera's own projection.
            float pixelsPerUnit = pixelHeight / (2 * orthographicSize);
            Vector3 d = position - transform.position;
            return new Vector3(pixelWidth / 2f + d.x * pixelsPerUnit, pixelHeight / 2f + d.y * pixelsPerUnit, d.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; }
    }

    public class CanvasRenderer : Component
    {
        float alpha = 1;
        public void SetAlpha(float alpha) { this.alpha = alpha; }
    }

    public class Animator : Behaviour
    {
        // Stand-in only: the states asked to play, in order.
        public List<string> played = new List<string>();
        public void Play(string stateName) { played.Add(stateName); }
        public void Play(string stateName, int layer, float normalizedTime) { played.Add(stateName); }
    }

    public class Renderer : Component
    {
        Material material = new Material();
        // A unit box scaled by the transform.
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Texture : Object
    {
        internal Color[] pixels;
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { RGB24, RGBA32 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        // Copies from RenderTexture.active; row 0 is the bottom row.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            // With no active RenderTexture this fails on a null reference, whereas Unity reads
            // from the screen.
            RenderTexture from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (sx < from.width && sy < from.height && dx < width && dy < height)
                        pixels[dy * width + dx] = from.pixels[sy * from.width + sx];
                }
        }

        public void Apply(bool updateMipmaps) { }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors) { colors.CopyTo(pixels, 0); }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
    }

    public class Sprite : Object { }

    public class Shader : Object
    {
        static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
        static Shader() { Host.cleared += globals.Clear; }
        public static void SetGlobalColor(string name, Color value) { globals[name] = value; }
        public static void SetGlobalFloat(string name, float value) { globals[name] = value; }
        public static Color GetGlobalColor(string name) { return globals.TryGetValue(name, out object v) ? (Color)v : default(Color); }
        public static float GetGlobalFloat(string name) { return globals.TryGetValue(name, out object v) ? (float)v : 0; }
    }

    public class Collider : Component { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying never turns false again, unlike Unity, where a system stops playing once its
        /// particles are done.
        /// </summary>
        public void Play() { isPlaying = true; }
    }
}
