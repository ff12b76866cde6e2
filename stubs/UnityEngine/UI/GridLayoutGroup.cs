// Stand-in for Unity's GridLayoutGroup (UnityEngine.UI): holds its cell size, spacing and constraint.
namespace UnityEngine.UI
{
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint
        {
            Flexible,
            FixedColumnCount,
            FixedRowCount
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
    }
}
