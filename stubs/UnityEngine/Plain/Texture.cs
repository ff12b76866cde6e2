// Stand-in for Unity's Texture (base of the blank textures).
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }

        public int height { get; protected set; }
    }
}
