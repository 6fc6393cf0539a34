/*
 * Defines the rook as sliding moves along the four straight directions, stopping at the first
 * piece or the board edge.
 */
using UnityEngine;

public class Rook : Piece
{
    public Rook(Board board, Vector2Int position, Controller controller)
        : base(board, position, PieceType.Rook, Object.Instantiate(GameManager.Game.prefab(Prefabs.Rook), board.GameObject.transform), controller, PiecePoints.Rook)
    {
        moves.Add(new PieceMovement(new Vector2Int(0, -1), true));
		moves.Add(new PieceMovement(new Vector2Int(0, 1), true));
		moves.Add(new PieceMovement(new Vector2Int(-1, 0), true));
		moves.Add(new PieceMovement(new Vector2Int(1, 0), true));
    }
}
