// Stand-in for the Unity engine's components and assets (textures, materials, audio, animator,
// particles, cameras, colliders and physics, renderers): they keep what is set on them and do the
// plain work (pixels are copied, sounds last their length on the stand-in clock); nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32 = 5,
        RGBA32 = 4
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Default = 7
    }

    public class Texture : Object
    {
        internal Color32[] _pixels = new Color32[0];

        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }

        protected void Allocate(int w, int h)
        {
            width = w;
            height = h;
            _pixels = new Color32[w * h];
        }

        internal Color32 PixelAt(int x, int y) { return _pixels[y * width + x]; }
    }

    /// <summary>
    /// Pixels are held as Color32, rows from the bottom up as in Unity.
    /// </summary>
    public class Texture2D : Texture
    {
        readonly TextureFormat _format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            _format = format;
            Allocate(width, height);
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            var from = RenderTexture.active;
            for (var y = 0; y < (int)source.height; y++)
                for (var x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (dx >= width || dy >= height) continue;
                    // With no active render texture, Unity reads the screen; here those pixels
                    // become opaque black, and so do pixels outside the source.
                    var inside = from != null && sx < from.width && sy < from.height;
                    _pixels[dy * width + dx] = inside ? from.PixelAt(sx, sy) : new Color32(0, 0, 0, 255);
                }
        }

        public Color[] GetPixels() { return GetPixels(0, 0, width, height); }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var result = new Color[blockWidth * blockHeight];
            for (var j = 0; j < blockHeight; j++)
                for (var i = 0; i < blockWidth; i++)
                    result[j * blockWidth + i] = PixelAt(x + i, y + j);
            return result;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != _pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            for (var i = 0; i < colors.Length; i++) _pixels[i] = colors[i];
        }

        /// <summary>
        /// Does nothing here; in Unity it uploads the set pixels to the GPU, and nothing is drawn
        /// here.
        /// </summary>
        public void Apply() { }

        /// <summary>
        /// The pixels in the format's byte order (ARGB32: A,R,G,B; RGBA32: R,G,B,A).
        /// </summary>
        public byte[] GetRawTextureData()
        {
            var bytes = new byte[_pixels.Length * 4];
            for (var i = 0; i < _pixels.Length; i++)
            {
                var p = _pixels[i];
                var order = _format == TextureFormat.ARGB32 ? new[] { p.a, p.r, p.g, p.b } : new[] { p.r, p.g, p.b, p.a };
                Array.Copy(order, 0, bytes, i * 4, 4);
            }
            return bytes;
        }

        public void LoadRawTextureData(byte[] data)
        {
            if (data.Length != _pixels.Length * 4) throw new InvalidOperationException("LoadRawTextureData: not enough data provided (will result in overread).");
            for (var i = 0; i < _pixels.Length; i++)
            {
                byte b0 = data[i * 4], b1 = data[i * 4 + 1], b2 = data[i * 4 + 2], b3 = data[i * 4 + 3];
                _pixels[i] = _format == TextureFormat.ARGB32 ? new Color32(b1, b2, b3, b0) : new Color32(b0, b1, b2, b3);
            }
        }

        /// <summary>
        /// A PNG of the pixels (RGBA, 8 bits, no filter).
        /// </summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (var y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (var x = 0; x < width; x++)
                {
                    var p = PixelAt(x, y);
                    raw.Write(new[] { p.r, p.g, p.b, p.a }, 0, 4);
                }
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Fastest, true)) raw.WriteTo(z);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>
        /// The stand-in has no JPEG codec: the bytes are the lossless PNG encoding.
        /// </summary>
        public byte[] EncodeToJPG() { return EncodeToPNG(); }

        /// <summary>
        /// Reads PNG bytes as EncodeToPNG writes them, resizing the texture; false on any other bytes.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                if (data.Length < 33 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G' || data[25] != 6 || data[24] != 8) return false;
                int w = ReadBigEndian(data, 16), h = ReadBigEndian(data, 20);
                var idat = new MemoryStream();
                for (var i = 8; i + 8 <= data.Length;)
                {
                    var length = ReadBigEndian(data, i);
                    var type = System.Text.Encoding.ASCII.GetString(data, i + 4, 4);
                    if (type == "IDAT") idat.Write(data, i + 8, length);
                    i += 12 + length;
                }
                idat.Position = 0;
                var raw = new MemoryStream();
                using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
                var bytes = raw.ToArray();
                if (bytes.Length != h * (w * 4 + 1)) return false;
                Allocate(w, h);
                for (var row = 0; row < h; row++)
                {
                    var o = row * (w * 4 + 1);
                    if (bytes[o] != 0) return false;
                    for (var x = 0; x < w; x++)
                        _pixels[(h - 1 - row) * w + x] = new Color32(bytes[o + 1 + x * 4], bytes[o + 2 + x * 4], bytes[o + 3 + x * 4], bytes[o + 4 + x * 4]);
                }
                return true;
            }
            catch (InvalidDataException)
            {
                return false;
            }
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static int ReadBigEndian(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, data.Length);
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            var crc = 0xFFFFFFFFu;
            foreach (var b in head.Skip(4).Concat(data))
            {
                crc ^= b;
                for (var k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            var tail = new byte[4];
            BigEndian(tail, 0, (int)~crc);
            s.Write(tail, 0, 4);
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        /// <summary>
        /// Depth and format are ignored here; in Unity they choose the depth buffer bits and the
        /// pixel format.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { Allocate(width, height); }
    }

    public static class Graphics
    {
        /// <summary>
        /// Scales the source's pixels into the render texture (nearest pixel; the material is not
        /// run) and makes it the active one.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat = null)
        {
            for (var y = 0; y < dest.height; y++)
                for (var x = 0; x < dest.width; x++)
                    dest._pixels[y * dest.width + x] = source == null || source.width == 0 || source.height == 0
                        ? new Color32(0, 0, 0, 255)
                        : source.PixelAt(x * source.width / dest.width, y * source.height / dest.height);
            RenderTexture.active = dest;
        }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    /// <summary>
    /// A 1280x720 front camera. Its width is 16 until the first frame after Play; the host may set
    /// its pixels. A feed holds its device from Play until Stop; while it is held no other feed
    /// plays.
    /// </summary>
    public class WebCamTexture : Texture
    {
        internal static readonly HashSet<string> Held = new HashSet<string>();
        readonly string _deviceName;
        int _playFrame = -1;

        public static WebCamDevice[] devices { get { return new[] { new WebCamDevice { name = "Front Camera", isFrontFacing = true } }; } }

        public WebCamTexture() : this(devices[0].name) { }

        public WebCamTexture(string deviceName)
        {
            _deviceName = deviceName;
            Allocate(1280, 720);
        }

        public bool isPlaying { get; private set; }

        bool Delivering { get { return _playFrame >= 0 && EngineHost.frameCount > _playFrame; } }

        public override int width { get { return Delivering ? base.width : 16; } protected set { base.width = value; } }

        public override int height { get { return Delivering ? base.height : 16; } protected set { base.height = value; } }

        public void Play()
        {
            if (_playFrame < 0)
            {
                if (!Held.Add(_deviceName))
                {
                    Debug.Log("Could not start " + _deviceName + ": the device is in use");
                    return;
                }
                _playFrame = EngineHost.frameCount;
            }
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
            if (_playFrame >= 0) Held.Remove(_deviceName);
            _playFrame = -1;
        }

        public void SetPixels32(Color32[] colors) { _pixels = (Color32[])colors.Clone(); }
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

        /// <summary>
        /// The shader is ignored here, while Unity builds the material's properties from it.
        /// </summary>
        public Material(Shader shader) { }

        public Material(Material source)
        {
            _textures = new Dictionary<string, Texture>(source._textures);
            color = source.color;
            renderQueue = source.renderQueue;
            mainTextureOffset = source.mainTextureOffset;
        }

        internal Material Copy()
        {
            var copy = (Material)MemberwiseClone();
            copy._textures = new Dictionary<string, Texture>(_textures);
            return copy;
        }

        public Color color { get; set; } = Color.white;
        public int renderQueue { get; set; } = 2000;
        public Vector2 mainTextureOffset { get; set; }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetTexture(string propertyName, Texture texture) { _textures[propertyName] = texture; }

        public Texture GetTexture(string propertyName) { return _textures.TryGetValue(propertyName, out var t) ? t : null; }
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Unity gives AudioClip no public constructor (clips come from assets or
        /// AudioClip.Create); here the name and length are set directly.
        /// </summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }
    }

    /// <summary>
    /// Play and PlayOneShot keep isPlaying true until the clip's length has passed on the stand-in
    /// clock (a looping source until Stop); with no clip nothing plays.
    /// </summary>
    public class AudioSource : Behaviour
    {
        float _until = -1f;
        bool _looping;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        /// <summary>
        /// Only stored: nothing here starts the clip when the object awakes, as Unity does when
        /// this is true.
        /// </summary>
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying { get { return _looping || Time.time < _until; } }

        public void Play()
        {
            if (clip == null) return;
            _looping = loop;
            // Pitch is not read, so the clip lasts its length at any pitch; in Unity pitch changes
            // the playback speed and so the time it plays.
            _until = Time.time + clip.length;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) _until = Math.Max(_until, Time.time + oneShot.length);
        }

        public void Stop()
        {
            _looping = false;
            _until = -1f;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        /// <summary>
        /// The trigger stays set until overwritten, since no state machine consumes it; in Unity a
        /// transition that uses it resets it.
        /// </summary>
        public void SetTrigger(string name) { _parameters[name] = true; }

        public void SetBool(string name, bool value) { _parameters[name] = value; }

        public bool GetBool(string name) { return _parameters.TryGetValue(name, out var v) && v is bool b && b; }

        public void SetInteger(string name, int value) { _parameters[name] = value; }

        public int GetInteger(string name) { return _parameters.TryGetValue(name, out var v) && v is int i ? i : 0; }
    }

    public class ParticleSystem : Component
    {
        readonly EmissionModule _emission = new EmissionModule();

        public EmissionModule emission { get { return _emission; } }

        public class EmissionModule
        {
            internal EmissionModule Copy() { return (EmissionModule)MemberwiseClone(); }

            public bool enabled { get; set; } = true;
            public MinMaxCurve rateOverTime { get; set; }
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { this.constant = constant; }

            public float constant { get; set; }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }

            public static explicit operator float(MinMaxCurve curve) { return curve.constant; }
        }
    }

    public class Camera : Behaviour
    {
        public float depth { get; set; }
        /// <summary>
        /// Taken from the screen size once, at creation, so a later change of Screen.width or
        /// height doesn't reach it; in Unity a full-screen camera follows the screen.
        /// </summary>
        public Rect pixelRect { get; set; } = new Rect(0, 0, Screen.width, Screen.height);
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        public static Camera main
        {
            get
            {
                var cams = EngineHost.LiveComponents().OfType<Camera>().Where(c => c.enabled).ToList();
                // With no camera tagged MainCamera this gives the first enabled camera, where
                // Unity gives null.
                return cams.FirstOrDefault(c => c.tag == "MainCamera") ?? cams.FirstOrDefault();
            }
        }

        /// <summary>
        /// A ray along +z through (x, y) of the screen point in world units (one pixel, one unit).
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward); }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest enabled collider on the layer mask whose box (position, scale) the ray
        /// crosses within the distance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            var best = float.MaxValue;
            foreach (var c in EngineHost.LiveComponents().OfType<Collider>().Where(c => c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0))
            {
                Vector3 p = c.transform.position, s = c.transform.localScale;
                // The ray's direction is not read: every ray runs along +z, as ScreenPointToRay
                // makes them, and the box ignores rotation and collider size, unlike Unity's
                // Raycast.
                if (Math.Abs(ray.origin.x - p.x) > Math.Abs(s.x) / 2 || Math.Abs(ray.origin.y - p.y) > Math.Abs(s.y) / 2) continue;
                var distance = p.z - Math.Abs(s.z) / 2 - ray.origin.z;
                if (p.z + Math.Abs(s.z) / 2 < ray.origin.z || distance > maxDistance || distance >= best) continue;
                // A box around the ray's origin is hit at distance 0, whereas Unity's Raycast
                // misses colliders that contain the origin.
                best = Math.Max(distance, 0);
                hitInfo = new RaycastHit { collider = c };
            }
            return hitInfo.collider != null;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity { get; set; }
    }

    /// <summary>
    /// Each renderer has its own material instance, made at first use.
    /// </summary>
    public class Renderer : Component
    {
        Material _material;

        public Material material
        {
            get { return _material ?? (_material = new Material((Shader)null)); }
            set { _material = value; }
        }

        /// <summary>
        /// Only one material is held: the setter keeps the array's first and drops the rest, while
        /// Unity keeps every slot.
        /// </summary>
        public Material[] materials { get { return new[] { material }; } set { material = value.FirstOrDefault(); } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
        public float characterSize { get; set; } = 1f;
    }
}
