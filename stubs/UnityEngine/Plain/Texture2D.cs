// Stand-in for Unity's Texture2D (a blank texture: size, no pixels).
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Reads nothing: the rendered image is blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }
}
