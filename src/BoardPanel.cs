/*
 * Colours the gameplay board from the current level group when it wakes, and reshapes its grid
 * layout each time a SetupGridLayout event arrives while it is enabled. The column count fixes the
 * grid's shape, and GridUtil supplies the cell size and spacing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoardPanel : ColorMonoBehaviour 
{
    private GridLayoutGroup _gridLayoutGroup;

    protected void Awake ()
    {
        _gridLayoutGroup = GetComponent <GridLayoutGroup> ();

        Observer.OnGameplaySceneLoaded (this);

        SetupColors (LevelsRegister.Instance.CurrentLevelGroup);
    }

    protected void OnEnable ()
    {
        Observer.SetupGridLayout += OnSetupGridLayoutHandler;
    }

    protected void OnDisable ()
    {
        Observer.SetupGridLayout -= OnSetupGridLayoutHandler;
    }

    private void OnSetupGridLayoutHandler (object sender, Observer.SetupGridLayoutEventArgs args)
    {
        SetupGridLayout (args.Rows, args.Columns);
    }

    private void SetupGridLayout (int rows, int columns)
    {
        // With a fixed column count, the number of rows follows from how many children the group
        // holds, so only the column count has to be set.
        _gridLayoutGroup.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        _gridLayoutGroup.constraintCount = columns;
        _gridLayoutGroup.cellSize = new Vector2 (GridUtil.PieceSize, GridUtil.PieceSize);
        _gridLayoutGroup.spacing = new Vector2 (GridUtil.Spacing, GridUtil.Spacing);
    }
}
