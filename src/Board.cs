/*
 * Holds the eight-by-eight grid of pieces and converts between cell coordinates and the board
 * object's local space. The constructor resets the controller manager, registers two controllers
 * and builds the starting position, so every Piece is created knowing the board, its cell and its
 * owner. The grid is stored row-first as [y, x]. at, set and removeAt all use that order, while
 * callers pass ordinary (x, y) vectors.
 */
using UnityEngine;

public class Board {
    public const int SIZE_X = 8;
    public const int SIZE_Y = 8;

    private GameObject gameObject;
    private float      cellSize;
    private float      surfaceHeight;
    private Piece[,]   board;

    /// <summary>
    /// The board object is instantiated before the pieces because each piece constructor parents
    /// its own prefab to board.GameObject.transform. Clearing the manager first means controller1
    /// gets id 0 and team 1, and controller2 gets id 1 and team 2.
    /// </summary>
    public Board(ControllerManager controllerManager, ControllerType type1, Color color1, ControllerType type2, Color color2, float cellSize = 1.0f, float surfaceHeight = 0) {
        gameObject = UnityEngine.Object.Instantiate(GameManager.Game.prefab(Prefabs.Board));
        this.cellSize      = cellSize;
        this.surfaceHeight = surfaceHeight;

        controllerManager.clear();
        Controller controller1 = controllerManager.addController(1, type1, color1);
        Controller controller2 = controllerManager.addController(2, type2, color2);

         // The outer index is the row y. Rows 0 and 1 belong to controller2, with pawns moving
         // Down; rows 6 and 7 belong to controller1, with pawns moving Up. The Vector2Int given to
         // each piece must equal its (column, row) slot here, or at() with the piece's position
         // would return another square.
         board = new Piece[,] {
                {new  Rook  (this, new Vector2Int(0, 0), controller2), new Knight(this, new Vector2Int(1, 0), controller2), new Bishop(this, new Vector2Int(2, 0), controller2), new Queen(this, new Vector2Int(3, 0), controller2), new   King(this, new Vector2Int(4, 0), controller2), new Bishop(this, new Vector2Int(5, 0), controller2), new Knight(this, new Vector2Int(6, 0), controller2), new  Rook(this, new Vector2Int(7, 0), controller2)}, 
                {new  Pawn  (this, new Vector2Int(0, 1), controller2, Direction.Down),   new  Pawn(this, new Vector2Int(1, 1), controller2, Direction.Down),   new  Pawn(this, new Vector2Int(2, 1), controller2, Direction.Down),   new  Pawn(this, new Vector2Int(3, 1), controller2, Direction.Down),   new  Pawn(this, new Vector2Int(4, 1), controller2, Direction.Down),   new  Pawn(this, new Vector2Int(5, 1), controller2, Direction.Down),   new  Pawn(this, new Vector2Int(6, 1), controller2, Direction.Down),   new  Pawn(this, new Vector2Int(7, 1), controller2, Direction.Down)}, 
                {    null   ,     null   ,     null   ,    null   ,     null   ,     null   ,     null   ,     null   },
                {    null   ,     null   ,     null   ,    null   ,     null   ,     null   ,     null   ,     null   },
                {    null   ,     null   ,     null   ,    null   ,     null   ,     null   ,     null   ,     null   },
                {    null   ,     null   ,     null   ,    null   ,     null   ,     null   ,     null   ,     null   },
                {new  Pawn  (this, new Vector2Int(0, 6), controller1, Direction.Up),     new  Pawn(this, new Vector2Int(1, 6), controller1, Direction.Up),     new  Pawn(this, new Vector2Int(2, 6), controller1, Direction.Up),     new  Pawn(this, new Vector2Int(3, 6), controller1, Direction.Up),     new  Pawn(this, new Vector2Int(4, 6), controller1, Direction.Up),     new  Pawn(this, new Vector2Int(5, 6), controller1, Direction.Up),     new  Pawn(this, new Vector2Int(6, 6), controller1, Direction.Up),     new  Pawn(this, new Vector2Int(7, 6), controller1, Direction.Up)},
                {new  Rook  (this, new Vector2Int(0, 7), controller1), new Knight(this, new Vector2Int(1, 7), controller1), new Bishop(this, new Vector2Int(2, 7), controller1), new Queen(this, new Vector2Int(3, 7), controller1), new   King(this, new Vector2Int(4, 7), controller1), new Bishop(this, new Vector2Int(5, 7), controller1), new Knight(this, new Vector2Int(6, 7), controller1), new  Rook(this, new Vector2Int(7, 7), controller1)}
            };
    }

    public float CellSize {
        get { return cellSize; }
    }

    public float SurfaceHeight {
        get { return surfaceHeight; }
    }

    public GameObject GameObject {
        get { return gameObject; }
        set { gameObject = value; }
    }

    public Vector2Int position(Vector3 localPosition) {
        // Inverts position(Vector2Int): x is mirrored, both axes are offset by four cells, and the
        // result is truncated to int. Example with cellSize 1: local (3.5, y, -3.5) gives (int)(4
        // - 3.5) = 0 and (int)(4 - 3.5) = 0, so cell (0, 0).
        return new Vector2Int((int)(4 - localPosition.x / CellSize), (int)(4 + localPosition.z / CellSize));
    }

    public Vector3 position(Vector2Int cellPosition) {
        // Returns the cell centre. Subtracting 3.5 centres an eight-cell row on the origin, and x
        // is negated so column 0 lies on the positive side. Example with cellSize 1: cell (0, 0)
        // maps to (3.5, surfaceHeight, -3.5).
        float x = -(cellPosition.x - 3.5f) * CellSize;
        float y = SurfaceHeight;
        float z = (cellPosition.y - 3.5f) * CellSize;

        return new Vector3(x, y, z);
    }

    public Piece at(Vector2Int position) {
        // Indexed [y, x] with no range check, so pass only positions that inBoard accepts, or the
        // array access throws.
        return board[position.y, position.x];
    }

    public void set(Vector2Int position, Piece piece) {
        board[position.y, position.x] = piece;
    }

    public void removeAt(Vector2Int position) {
        set(position, null);
    }

    public bool inBoard(Vector2Int position) {
        if (position.x < 0 || position.x >= SIZE_X || position.y < 0 || position.y >= SIZE_Y)
            return false;
        return true;
    }

    public void destroy() {
        // Destroying the board object also destroys the piece objects parented to it; the grid
        // array and the controllers are left as they are.
        UnityEngine.Object.Destroy(GameObject);
    }
}
