/*
 * Sets up a bishop by spawning its prefab under the board object and adding four diagonal steps,
 * each passed true, to its movement list.
 */
using UnityEngine;

public class Bishop : Piece {
    public Bishop(Board board, Vector2Int position, Controller controller) : base(board, position, PieceType.Bishop, UnityEngine.Object.Instantiate(GameManager.Game.prefab(Prefabs.Bishop), board.GameObject.transform), controller, PiecePoints.Bishop) {
        moves.Add(new PieceMovement(new Vector2Int(-1, -1), true));
        moves.Add(new PieceMovement(new Vector2Int(-1,  1), true));
        moves.Add(new PieceMovement(new Vector2Int( 1, -1), true));
        moves.Add(new PieceMovement(new Vector2Int( 1,  1), true));
    }
}
