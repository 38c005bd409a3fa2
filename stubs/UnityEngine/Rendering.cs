// Stand-in for UnityEngine's rendering side, which is not rebuilt: Texture/Texture2D (LoadImage
// decodes PNG/JPEG with StbImageSharp for its size), Material, Camera, Canvas, Animator
// (Play records the state) and WebCamTexture (the camera shows the image file the host hands it).
using System.IO;
using System.Linq;
using StbImageSharp;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            try
            {
                Decode(data, out int w, out int h, out _);
                width = w;
                height = h;
                return true;
            }
            catch (System.Exception) { return false; }
        }

        /// <summary>Pixels as Unity keeps them: rows from the bottom up.</summary>
        internal static void Decode(byte[] data, out int width, out int height, out Color32[] pixels)
        {
            ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            width = image.Width;
            height = image.Height;
            pixels = new Color32[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = ((height - 1 - y) * width + x) * 4;
                    pixels[y * width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
        }
    }

    /// <summary>The phone's camera: each frame shows the image file the host last handed it. A still
    /// image gives the same frame again, so didUpdateThisFrame is true only in the first frame that
    /// shows a newly handed image.</summary>
    public class WebCamTexture : Texture
    {
        private static string file;
        private static int w, h, version;
        private static Color32[] frame;
        private int seenVersion, checkedFrame = -1;
        private bool updated, isPlaying;

        /// <summary>The host: the camera shows this image from now on.</summary>
        public static void SetImage(string path)
        {
            Texture2D.Decode(File.ReadAllBytes(path), out w, out h, out frame);
            file = path;
            version++;
        }

        /// <summary>A new run: the camera shows nothing yet.</summary>
        internal static void Reset()
        {
            file = null;
            frame = null;
            w = h = 0;
        }

        public override int width => w;
        public override int height => h;
        public bool didUpdateThisFrame
        {
            get
            {
                if (checkedFrame != Time.frameCount)
                {
                    checkedFrame = Time.frameCount;
                    updated = isPlaying && frame != null && seenVersion != version;
                    seenVersion = updated ? version : seenVersion;
                }
                return updated;
            }
        }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public Color32[] GetPixels32() => frame;
        public override string name => file;
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public int renderQueue { get; set; }
    }

    public class Camera : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class Animator : Behaviour, IDumpable
    {
        /// <summary>The state last played.</summary>
        public string State { get; private set; }
        public void Play(string stateName) => State = stateName;
        string IDumpable.DumpInfo() => State == null ? null : "Animator " + State;
    }
}
