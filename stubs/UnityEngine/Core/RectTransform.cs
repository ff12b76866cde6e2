// Stand-in for Unity's RectTransform (every object's transform here: anchors, size, rect).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        private Vector2 _sizeDelta = new Vector2(100f, 100f);
        private Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// The pivot has no public property in this stub, unlike Unity's RectTransform.pivot, so
        /// every rect here is centred on its position.
        /// </summary>
        private Vector2 _pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        // The anchored position is the local position's x and y (anchors coincide with the pivot's reference).
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { _sizeDelta = value; }
        }

        public Vector2 anchorMin
        {
            get { return _anchorMin; }
            set { _anchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return _anchorMax; }
            set { _anchorMax = value; }
        }

        /// <summary>Size: sizeDelta plus the anchors' share of the parent's size.</summary>
        public Rect rect
        {
            get
            {
                float w = _sizeDelta.x;
                float h = _sizeDelta.y;
                RectTransform p = parent as RectTransform;
                if (p != null)
                {
                    Rect parentRect = p.rect;
                    w += parentRect.width * (_anchorMax.x - _anchorMin.x);
                    h += parentRect.height * (_anchorMax.y - _anchorMin.y);
                }
                return new Rect(-_pivot.x * w, -_pivot.y * h, w, h);
            }
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            RectTransform o = other as RectTransform;
            if (o != null)
            {
                _sizeDelta = o._sizeDelta;
                _anchorMin = o._anchorMin;
                _anchorMax = o._anchorMax;
                _pivot = o._pivot;
            }
        }
    }
}
