// Stand-in for Unity's Camera (renders nothing).
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first live camera, or null when no scene holds one.</summary>
        public static Camera main
        {
            get { return EngineHost.LiveComponents(typeof(Camera)).FirstOrDefault() as Camera; }
        }

        /// <summary>A blank screen-sized target, as the scenes' share cameras have one assigned.</summary>
        public RenderTexture targetTexture { get; set; } = new RenderTexture(Screen.width, Screen.height, 24);

        public void Render()
        {
        }
    }
}
