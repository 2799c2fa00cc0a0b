// Stand-in of the engine's built-in components and assets (UnityEngine, old API). Nothing is drawn
// and nothing is simulated: cameras count their renders, colliders are axis-aligned boxes,
// textures are arrays of pixels that SkiaSharp turns into PNG files and back.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SkiaSharp;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5, fieldOfView = 60;
        public RenderTexture targetTexture;
        /// <summary>How many times Render was called; the host's only view of a render.</summary>
        public int renders;

        /// <summary>The active camera whose object is tagged MainCamera.</summary>
        public static Camera main => Host.LiveComponents<Camera>().Find(c => c.tag == "MainCamera");
        public static Camera mainCamera => main;

        /// <summary>
        /// Render only counts calls; unlike Unity, which draws the scene into targetTexture, it
        /// leaves the target's pixels as they were.
        /// </summary>
        public void Render() => renders++;

        public Ray ScreenPointToRay(Vector3 p)
        {
            float h = Screen.height / 2f, dx = (p.x - Screen.width / 2f) / h, dy = (p.y - h) / h;
            if (orthographic)
                return new Ray(transform.position + transform.right * (dx * orthographicSize) + transform.up * (dy * orthographicSize), transform.forward);
            float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Ray(transform.position, transform.forward + transform.right * (dx * t) + transform.up * (dy * t));
        }

        /// <summary>The point p.z units in front of the camera under screen point p.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Ray r = ScreenPointToRay(p);
            return orthographic ? r.origin + r.direction * p.z : r.origin + r.direction * (p.z / Vector3.Dot(r.direction, transform.forward));
        }
    }

    public class Renderer : Behaviour
    {
        /// <summary>This object's own materials; Instantiate copies them.</summary>
        public Material[] materials = { new Material() };
        public Material material { get => materials[0]; set => materials[0] = value; }

        /// <summary>A box of the transform's position and scale; a text is 0.1 x characterSize wide a letter.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
                TextMesh text = GetComponent<TextMesh>();
                if (text != null) s.x *= text.text.Length * text.characterSize * 0.1f;
                return new Bounds(transform.position, s);
            }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Material() { }
        public Material(Material source) { name = source.name; values = new Dictionary<string, object>(source.values); }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string property, Color c) => values[property] = c;
        public Color GetColor(string property) => values.TryGetValue(property, out object v) ? (Color)v : Color.white;
        public void SetTexture(string property, Texture t) => values[property] = t;
        public void SetTextureScale(string property, Vector2 s) => values[property + "_ST"] = s;
        public void SetTextureOffset(string property, Vector2 o) => values[property + "_Offset"] = o;
    }

    public class Collider : Behaviour
    {
        /// <summary>
        /// Hits the axis-aligned box of the transform's position and scale; a ray that starts inside
        /// hits where it starts. textureCoord runs 0..1 across the box, v from bottom to top.
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            hit = new RaycastHit();
            if (!enabled || !gameObject.activeInHierarchy) return false;
            Bounds b = new Bounds(transform.position, transform.lossyScale);
            Vector3 min = b.min, max = b.max;
            float near = 0, far = distance;
            for (int i = 0; i != 3; i++)
            {
                float o = Axis(ray.origin, i), d = Axis(ray.direction, i), lo = Math.Min(Axis(min, i), Axis(max, i)), hi = Math.Max(Axis(min, i), Axis(max, i));
                if (Math.Abs(d) < 1e-7f)
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return false;
            }
            Vector3 p = ray.origin + ray.direction * near, size = max - min;
            hit.point = p;
            hit.textureCoord = new Vector2(Mathf.Clamp01((p.x - Math.Min(min.x, max.x)) / Math.Abs(size.x)), Mathf.Clamp01((p.y - Math.Min(min.y, max.y)) / Math.Abs(size.y)));
            return true;
        }

        static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
    }

    public class BoxCollider : Collider { }
    /// <summary>
    /// MeshCollider is hit as the same box as BoxCollider here, whereas Unity tests the mesh's own
    /// shape.
    /// </summary>
    public class MeshCollider : Collider { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>Only changes the velocity (of a body of mass 1): nothing here moves bodies.</summary>
        public void AddForce(Vector3 force) => velocity += force;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public float characterSize = 1;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Play only logs the clip's name and plays no sound, unlike Unity.
        /// </summary>
        public void Play() => Debug.Log("Playing clip: " + clip.name);
    }

    public class TextAsset : Object { }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Cubemap : Texture { }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        internal readonly Color[] pixels;
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
        /// <summary>
        /// GetTemporary always makes a new texture and ReleaseTemporary does nothing, whereas Unity
        /// keeps temporary textures in a pool for reuse.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depth) => new RenderTexture(width, height, depth);
        public static void ReleaseTemporary(RenderTexture texture) { }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
        /// <summary>
        /// The format and mipmap arguments are ignored; every texture here stores full
        /// floating-point colours.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];

        public void SetPixel(int x, int y, Color c)
        {
            if (x >= 0 && x < width && y >= 0 && y < height) pixels[y * width + x] = c;
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
        /// <summary>
        /// Apply does nothing here, since reads see the pixel array directly; Unity uses it to
        /// upload the changed pixels to the GPU.
        /// </summary>
        public void Apply(bool updateMipmaps = true) { }

        /// <summary>Copies a block of RenderTexture.active to (x, y).</summary>
        public void ReadPixels(Rect source, int x, int y)
        {
            RenderTexture rt = RenderTexture.active;
            for (int j = 0; j != (int)source.height; j++)
                for (int i = 0; i != (int)source.width; i++)
                    SetPixel(x + i, y + j, rt.pixels[((int)source.y + j) * rt.width + (int)source.x + i]);
        }

        /// <summary>The pixels as a SkiaSharp bitmap, top row first (row 0 here is the bottom).</summary>
        internal SKBitmap ToBitmap()
        {
            byte[] bytes = new byte[width * height * 4];
            for (int y = 0; y != height; y++)
                for (int x = 0; x != width; x++)
                {
                    Color c = pixels[(height - 1 - y) * width + x];
                    int at = (y * width + x) * 4;
                    bytes[at] = ToByte(c.r); bytes[at + 1] = ToByte(c.g); bytes[at + 2] = ToByte(c.b); bytes[at + 3] = ToByte(c.a);
                }
            SKBitmap bitmap = new SKBitmap(new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Unpremul));
            Marshal.Copy(bytes, 0, bitmap.GetPixels(), bytes.Length);
            return bitmap;
        }

        static byte ToByte(float v) => (byte)Math.Round(Mathf.Clamp01(v) * 255);

        public byte[] EncodeToPNG()
        {
            using (SKBitmap bitmap = ToBitmap())
            using (SKData data = bitmap.Encode(SKEncodedImageFormat.Png, 100))
                return data.ToArray();
        }

        /// <summary>Decodes a PNG or JPEG file's bytes into this texture, taking the image's size.</summary>
        public bool LoadImage(byte[] data)
        {
            using (SKBitmap decoded = SKBitmap.Decode(data))
            {
                if (decoded == null) return false;
                using (SKBitmap bitmap = decoded.Copy(SKColorType.Rgba8888))
                {
                    byte[] bytes = bitmap.Bytes;
                    width = bitmap.Width;
                    height = bitmap.Height;
                    pixels = new Color[width * height];
                    for (int y = 0; y != height; y++)
                        for (int x = 0; x != width; x++)
                        {
                            int at = (y * width + x) * 4;
                            pixels[(height - 1 - y) * width + x] = new Color(bytes[at] / 255f, bytes[at + 1] / 255f, bytes[at + 2] / 255f, bytes[at + 3] / 255f);
                        }
                }
            }
            return true;
        }
    }
}
