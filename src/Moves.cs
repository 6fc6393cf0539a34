/*
 * Groups a piece's origin square with its list of target squares. The list is mutable and held by
 * reference: moves(Piece) removes entries from it in place, and the two-argument constructor keeps
 * the caller's list.
 */
using System.Collections.Generic;

public class Moves
{
    private Vector2Int moveFrom;
    private List<Vector2Int> moveTos;

    public Moves(Vector2Int moveFrom, List<Vector2Int> moveTos)
    {
        this.moveFrom = moveFrom;
        this.moveTos = moveTos;
    }

    public Moves(Vector2Int moveFrom)
    {
        this.moveFrom = moveFrom;
        this.moveTos = new List<Vector2Int>();
    }

    public Vector2Int MoveFrom
    {
        get
        {
            return moveFrom;
        }
    }

    public List<Vector2Int> MoveTos
    {
        get
        {
            return moveTos;
        }
    }
}
