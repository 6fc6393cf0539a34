/*
 * A pawn keeps its movement list empty; GameManager.uglyMoves builds its moves from Front, the
 * direction it advances.
 */
using UnityEngine;

public class Pawn : Piece
{
    private Direction front;

    public Pawn(Board board, Vector2Int position, Controller controller, Direction front)
        : base(board, position, PieceType.Pawn, Object.Instantiate(GameManager.Game.prefab(Prefabs.Pawn), board.GameObject.transform), controller, PiecePoints.Pawn)
    {
        this.front = front;
    }

    public Direction Front
    {
        get
        {
            return front;
        }
    }
}
