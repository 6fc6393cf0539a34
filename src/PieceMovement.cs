/*
 * One movement direction of a piece. When Repetitive is set, uglyMoves keeps sliding along it
 * until blocked or off the board; otherwise it takes a single step.
 */
using UnityEngine;

public class PieceMovement
{
    private Vector2Int direction;
    private bool repetitive;

    public PieceMovement(Vector2Int direction, bool repetitive)
    {
        this.direction = direction;
        this.repetitive = repetitive;
    }

    public Vector2Int Direction
    {
        get
        {
            return direction;
        }
    }

    public bool Repetitive
    {
        get
        {
            return repetitive;
        }
    }
}
