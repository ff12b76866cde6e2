// Stand-in for Unity's LayoutElement (UnityEngine.UI): holds its settings, lays out nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        [SerializeField]
        private bool m_IgnoreLayout;

        [SerializeField]
        private float m_PreferredHeight = -1f;

        /// <summary>
        /// Unlike Unity, setting this only stores it; no relayout is marked.
        /// </summary>
        public virtual bool ignoreLayout
        {
            get { return m_IgnoreLayout; }
            set { m_IgnoreLayout = value; }
        }

        public virtual float preferredHeight
        {
            get { return m_PreferredHeight; }
            set { m_PreferredHeight = value; }
        }

        public virtual void CalculateLayoutInputVertical()
        {
        }
    }
}
