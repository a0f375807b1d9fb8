// Stand-in for the Unity engine's WWW, textures and Resources. WWW fetches when it is made (http(s) with
// HttpClient, file:// from disk), after the URL_REWRITE setting ("prefix=replacement") is applied.
// Images are decoded and encoded by the StbImageSharp and StbImageWriteSharp packages.
using System;
using System.IO;
using System.Net.Http;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class WWW : YieldInstruction
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(2) };
        private Texture2D image;
        public string error;
        public byte[] bytes = new byte[0];
        /// <summary>
        /// Always true here because the constructor downloads synchronously, whereas Unity's WWW
        /// starts an asynchronous download and reports false until it finishes.
        /// </summary>
        public bool isDone = true;

        public WWW(string url)
        {
            string[] rewrite = Host.UrlRewrite?.Split('=', 2);
            if (rewrite?.Length == 2 && url.StartsWith(rewrite[0], StringComparison.Ordinal)) url = rewrite[1] + url.Substring(rewrite[0].Length);
            try
            {
                if (url.StartsWith("file://", StringComparison.Ordinal)) bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                else
                {
                    HttpResponseMessage response = Client.GetAsync(url).Result;
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    else bytes = response.Content.ReadAsByteArrayAsync().Result;
                }
            }
            catch (Exception ex)
            {
                error = (ex.InnerException ?? ex).Message;
            }
        }

        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public Texture2D texture => image ??= Texture2D.Decode(bytes);
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat
    {
        ARGB32,
    }

    public class Texture2D : Texture
    {
        private Color[] pixels;

        /// <summary>
        /// This stub ignores the format and mipChain arguments and stores every texture as plain
        /// Color values.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.ARGB32, bool mipChain = false)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        internal static Texture2D Decode(byte[] data)
        {
            ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            var texture = new Texture2D(image.Width, image.Height);
            for (int i = 0; i < texture.pixels.Length; i++)
            {
                texture.pixels[i] = new Color(image.Data[4 * i] / 255f, image.Data[4 * i + 1] / 255f, image.Data[4 * i + 2] / 255f, image.Data[4 * i + 3] / 255f);
            }
            return texture;
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(colors, row * blockWidth, pixels, (y + row) * width + x, blockWidth);
            }
        }

        /// <summary>
        /// Empty in this stub, unlike Unity, where Apply uploads pixel changes to the GPU; here
        /// SetPixels already changes what GetPixels and EncodeToPNG read.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            var data = new byte[pixels.Length * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                data[4 * i] = (byte)(pixels[i].r * 255 + 0.5f);
                data[4 * i + 1] = (byte)(pixels[i].g * 255 + 0.5f);
                data[4 * i + 2] = (byte)(pixels[i].b * 255 + 0.5f);
                data[4 * i + 3] = (byte)(pixels[i].a * 255 + 0.5f);
            }
            using var stream = new MemoryStream();
            new ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
    }

    // Loads "<name>.png" (or the name as given) from the RESOURCES_PATH folder.
    public static class Resources
    {
        public static Object Load(string name)
        {
            if (string.IsNullOrEmpty(Host.ResourcesPath) || string.IsNullOrEmpty(name)) return null;
            foreach (string file in new[] { name + ".png", name })
            {
                string path = Path.Combine(Host.ResourcesPath, file);
                if (File.Exists(path)) return Texture2D.Decode(File.ReadAllBytes(path));
            }
            return null;
        }
    }
}
