// Stand-in for Unity's GridLayoutGroup (UnityEngine.UI): holds its cell size, spacing and constraint, and places its children in cells.
using System;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint
        {
            Flexible,
            FixedColumnCount
        }

        [SerializeField]
        private Vector2 m_CellSize = new Vector2(100f, 100f);

        [SerializeField]
        private Vector2 m_Spacing = Vector2.zero;

        [SerializeField]
        private Constraint m_Constraint = Constraint.Flexible;

        [SerializeField]
        private int m_ConstraintCount = 2;

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }

        public Constraint constraint
        {
            get { return m_Constraint; }
            set { m_Constraint = value; }
        }

        public int constraintCount
        {
            get { return m_ConstraintCount; }
            set { m_ConstraintCount = value; }
        }

        /// <summary>
        /// The frame's layout pass: each active child takes the next cell, row by row from the top
        /// left, at the cell size.
        /// </summary>
        internal void Arrange()
        {
            RectTransform holder = (RectTransform)transform;
            Rect r = holder.rect;
            int columns = m_Constraint == Constraint.FixedColumnCount
                ? Math.Max(1, m_ConstraintCount)
                : Math.Max(1, (int)((r.width + m_Spacing.x) / (m_CellSize.x + m_Spacing.x)));
            int i = 0;
            foreach (Transform child in holder)
            {
                // Only inactive children are skipped here; Unity's grid also skips children whose
                // LayoutElement ignores layout, and offsets cells by padding.
                if (!child.gameObject.activeSelf)
                {
                    continue;
                }
                int column = i % columns;
                int row = i / columns;
                child.localPosition = new Vector3(
                    r.x + column * (m_CellSize.x + m_Spacing.x) + m_CellSize.x / 2f,
                    r.y + r.height - row * (m_CellSize.y + m_Spacing.y) - m_CellSize.y / 2f,
                    child.localPosition.z);
                ((RectTransform)child).sizeDelta = m_CellSize;
                i++;
            }
        }
    }
}
