// Stand-in for Unity's RenderTexture (a blank render target of a given size).
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>The target that ReadPixels reads from.</summary>
        public static RenderTexture active { get; set; }
    }
}
