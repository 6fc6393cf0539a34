/*
 * Defines the king as one non-repetitive step in each of the eight surrounding directions, with
 * its model instantiated under the board and its value taken from PiecePoints.King.
 */
using UnityEngine;

public class King : Piece
{
    public King(Board board, Vector2Int position, Controller controller)
        : base(board, position, PieceType.King, Object.Instantiate(GameManager.Game.prefab(Prefabs.King), board.GameObject.transform), controller, PiecePoints.King)
    {
        moves.Add(new PieceMovement(new Vector2Int(-1, -1), false));
		moves.Add(new PieceMovement(new Vector2Int(-1, 1), false));
		moves.Add(new PieceMovement(new Vector2Int(1, -1), false));
		moves.Add(new PieceMovement(new Vector2Int(1, 1), false));
		moves.Add(new PieceMovement(new Vector2Int(0, -1), false));
		moves.Add(new PieceMovement(new Vector2Int(0, 1), false));
		moves.Add(new PieceMovement(new Vector2Int(-1, 0), false));
		moves.Add(new PieceMovement(new Vector2Int(1, 0), false));
    }
}
