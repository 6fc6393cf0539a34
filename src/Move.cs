/// <summary>
/// Immutable history record of one applied move: where the piece came from, where it went, and the
/// piece captured there or null, which undo writes back to MoveTo.
/// </summary>
public class Move
{
    private Vector2Int moveFrom;
    private Vector2Int moveTo;
    private Piece killedPiece;

    public Move(Vector2Int moveFrom, Vector2Int moveTo, Piece killedPiece)
    {
        this.moveFrom = moveFrom;
        this.moveTo = moveTo;
        this.killedPiece = killedPiece;
    }

    public Vector2Int MoveFrom
    {
        get
        {
            return moveFrom;
        }
    }

    public Vector2Int MoveTo
    {
        get
        {
            return moveTo;
        }
    }

    public Piece KilledPiece
    {
        get
        {
            return killedPiece;
        }
    }
}
