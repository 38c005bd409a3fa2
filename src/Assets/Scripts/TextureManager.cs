using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts
{
    public static class TextureManager
    {
        private static readonly Dictionary<string, Texture2D> Textures = new Dictionary<string, Texture2D>();

        /// <summary>
        /// The picture at a path under StreamingAssets, loaded once and then taken from the cache.
        /// </summary>
        public static Texture2D GetTexture(string path)
        {
            Texture2D texture;
            if (Textures.TryGetValue(path, out texture))
                return texture;
            texture = new Texture2D(2, 2) { name = path };
            texture.LoadImage(AssetPath.GetFileBytes(path));
            Textures[path] = texture;
            return texture;
        }
    }
}
