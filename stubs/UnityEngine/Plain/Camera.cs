// Stand-in for Unity's Camera (renders nothing; counts Render calls).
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

        /// <summary>How many times Render was called (for tests).</summary>
        public int RenderCount { get; private set; }

        public void Render()
        {
            RenderCount++;
        }
    }
}
