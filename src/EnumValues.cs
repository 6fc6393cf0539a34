/// <summary>
/// Shared enumerations. UIState's order must match UIManager's panels array, and PiecePoints sets
/// the King's value far above all the other pieces.
/// </summary>
public enum Activeness {On, Off};
public enum ControllerType { Human, Computer };
public enum Direction {Up, Down};
public enum EColor { White, Black, Blue, Cyan, Green, Magenta, Red, Yellow };
public enum PiecePoints {Pawn = 1, Knight = 3, Bishop = 3, Rook = 5, Queen = 9, King = 42};
public enum PieceType { Pawn, Knight, Bishop, Rook, Queen, King };
public enum Prefabs { Board, Pawn, Knight, Bishop, Rook, Queen, King, Cell};
public enum UIState { Main, Play, Paused, Options, Players2, Victory };
public enum UndoOption { Once, Unlimited, Off };
