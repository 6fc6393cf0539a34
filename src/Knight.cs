/*
 * Defines the knight's eight L-shaped jumps, each non-repetitive. Since uglyMoves only checks the
 * landing square, pieces in between never block a jump.
 */
using UnityEngine;

public class Knight : Piece
{
    public Knight(Board board, Vector2Int position, Controller controller)
        : base(board, position, PieceType.Knight, Object.Instantiate(GameManager.Game.prefab(Prefabs.Knight), board.GameObject.transform), controller, PiecePoints.Knight)
    {
        moves.Add(new PieceMovement(new Vector2Int(-2, -1), false));
        moves.Add(new PieceMovement(new Vector2Int(-1, -2), false));
        moves.Add(new PieceMovement(new Vector2Int(1, -2), false));
        moves.Add(new PieceMovement(new Vector2Int(2, -1), false));
        moves.Add(new PieceMovement(new Vector2Int(-2, 1), false));
        moves.Add(new PieceMovement(new Vector2Int(-1, 2), false));
        moves.Add(new PieceMovement(new Vector2Int(1, 2), false));
        moves.Add(new PieceMovement(new Vector2Int(2, 1), false));
    }
}
