/*
 * Defines the queen as sliding moves along all eight straight and diagonal directions, stopping at
 * the first piece or the board edge.
 */
using UnityEngine;

public class Queen : Piece
{
    public Queen(Board board, Vector2Int position, Controller controller)
        : base(board, position, PieceType.Queen, Object.Instantiate(GameManager.Game.prefab(Prefabs.Queen), board.GameObject.transform), controller, PiecePoints.Queen)
    {
        moves.Add(new PieceMovement(new Vector2Int(-1, -1), true));
		moves.Add(new PieceMovement(new Vector2Int(-1, 1), true));
		moves.Add(new PieceMovement(new Vector2Int(1, -1), true));
		moves.Add(new PieceMovement(new Vector2Int(1, 1), true));
		moves.Add(new PieceMovement(new Vector2Int(0, -1), true));
		moves.Add(new PieceMovement(new Vector2Int(0, 1), true));
		moves.Add(new PieceMovement(new Vector2Int(-1, 0), true));
		moves.Add(new PieceMovement(new Vector2Int(1, 0), true));
    }
}
