/*
 * Forwards Unity's drag callbacks for this object's Piece as Observer events. The start passes the
 * pointer delta, each drag step passes the screen position, and the end passes only the piece.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Drag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Piece _piece;

    protected void Awake ()
    {
        // The Piece is looked up once, so it must already be on this GameObject when Awake runs.
        _piece = GetComponent <Piece> ();
    }

    public void OnBeginDrag (PointerEventData eventData)
    {
        Observer.OnBeginDragPiece (this, _piece, eventData.delta);
    }

    public void OnDrag (PointerEventData eventData)
    {
        Observer.OnDragPiece (this, _piece, eventData.position);
    }

    public void OnEndDrag (PointerEventData eventData)
    {
        Observer.OnEndDragPiece (this, _piece);
    }
}
