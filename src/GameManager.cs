/*
 * Runs one match. newGame builds the board and the per-controller piece lists. Every applied move
 * goes through move(Piece, Vector2Int), which records it in the history and calls switchTurn;
 * forwardGame then either ends the game or prepares the next turn. Human turns arrive as taps in
 * Update and pass through clickCell to selectPiece, cancelSelection or move. Computer turns run a
 * depth-limited minimax on a separate thread, which publishes aiPick and aiTarget for Update to
 * apply on the main thread. The search and the legality filter change the live board, history and
 * controller manager through backgroundMove and backgroundUndo, and every backgroundMove that
 * returns false must be followed by exactly one backgroundUndo.
 */
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.Advertisements;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Singleton instance, assigned by the first newGame call; piece constructors reach the prefabs
    /// through it.
    /// </summary>
    private static GameManager gameManager;

    /// <summary>
    /// Time limit for a timed search, which stops once timeManager.time reaches it.
    /// </summary>
    [HideInInspector]
    public float thinkingTime;

    public TimeManager timeManager;
    public DisableTimer checkMessage;
    public UIManager uiManager;
    public GameObject undoButton;
    public AudioSource checkAudioSource;

    private ControllerManager controllerManager;
    /// <summary>
    /// Moves the human may pick from this turn: legal moves normally, or pseudo-legal ones when the
    /// side has no legal move but the game goes on.
    /// </summary>
    private List<Moves> allMoves;
    /// <summary>
    /// The allMoves entry of the selected piece, or null when nothing is selected.
    /// </summary>
    private Moves selectedMoves;
    private Board board;
    private HighLightMap highLightMap;
    /// <summary>
    /// Applied moves in order; undo and backgroundUndo pop from the end.
    /// </summary>
    private List<Move> passedMoves;
    /// <summary>
    /// One entry per king capture, holding the pieces removed with that king's controller (empty
    /// when the capture ended the game). undo pops one entry per undone king capture, so pushes and
    /// pops must stay matched.
    /// </summary>
    private List<List<Piece>> checkMates;
    /// <summary>
    /// Pieces indexed by controller Id, with each controller's king inserted at index 0 by newGame.
    /// </summary>
    private List<List<Piece>> pieces;
    /// <summary>
    /// Cached side to move. Turn reads this value, so it stays on the real side while searches
    /// advance controllerManager.Turn through backgroundMove.
    /// </summary>
    private Controller turn;
    private bool gameOver;
    /// <summary>
    /// Move chosen by the search thread; Update treats a non-null value as the signal that a
    /// decision is ready.
    /// </summary>
    public Piece aiPick;
    private Vector2Int aiTarget;
    private Thread aiThread;
    /// <summary>
    /// Set by newGame to make a running timed search return; volatile because the search thread
    /// polls it.
    /// </summary>
    private volatile bool stopThinking;

    [SerializeField]
    private GameObject[] prefabs;

    [SerializeField]
    private float surfaceHeight;

    [SerializeField]
    private float cellSize = 1f;

    public static GameManager Game
    {
        get
        {
            return gameManager;
        }
    }

    public Controller Turn
    {
        get
        {
            return turn;
        }
    }

    public Board Board
    {
        get
        {
            return board;
        }
        set
        {
            board = value;
        }
    }

    public HighLightMap HighLightMap
    {
        get
        {
            return highLightMap;
        }
    }

    /// <summary>
    /// Indexes the serialized prefab array, so the array order must match the Prefabs values cast
    /// by the overload below.
    /// </summary>
    public GameObject prefab(int index)
    {
        return prefabs[index];
    }

    public GameObject prefab(Prefabs index)
    {
        return prefab((int)index);
    }

    /// <summary>
    /// Shows undo only on a human's turn with at least one recorded move.
    /// </summary>
    public void updateUndoButton()
    {
        if (Turn.Type == ControllerType.Human && passedMoves.Count > 0)
        {
            undoButton.SetActive(true);
        }
        else
        {
            undoButton.SetActive(false);
        }
    }

    private void forwardGame()
    {
        // Restarts the clock that the timed search compares against thinkingTime.
        timeManager.reset();
        if (gameOver)
        {
            // The winner's colour is taken from NextTurn, the controller after the one now in
            // turn.
            uiManager.victory(controllerManager.NextTurn.Color);
        }
        else
        {

            // The switchable value decides two things below: whether a side with no legal move
            // loses, and whether a computer turn takes the early search path.
            bool switchable = controllerManager.switchableWhenRemove(Turn.Id);
            // For a computer turn while switchable, the search starts at once and the method
            // returns, skipping the legality scan, check highlighting and the undo button update.
            if (switchable && Turn.Type == ControllerType.Computer)
            {
                aiThread = new Thread(() => artificialIntelligence(1, int.MaxValue));
                aiThread.Start();
                return;
            }
            // dead stays true only if every piece's target list is empty, which includes a side
            // with no alive pieces.
            List<Moves> playerMoves = moves(Turn);
            bool dead = true;
            for (int i = 0; i < playerMoves.Count; i++)
            {
                if (playerMoves[i].MoveTos.Count > 0)
                {
                    dead = false;
                    break;
                }
            }
            // A side with no legal move loses only when switchable is false; otherwise play goes
            // on and a human is offered pseudo-legal moves below.
            if (!switchable)
            {
                if (dead)
                {
                    gameOver = true;
                    uiManager.victory(controllerManager.NextTurn.Color);
                    return;
                }
            }
            // Old check marks on every king are cleared before the threats are tested again.
            for (int i = 0; i < controllerManager.Count; i++)
            {
                HighLightMap.hide(king(controllerManager.at(i)).Position);
            }
            // Each ordered pair of controllers on different teams is tested, and each threatened
            // king is highlighted yellow. The message timer and the sound restart for every threat
            // found.
            for (int i = 0; i < controllerManager.Count; i++)
            {
                for (int j = 0; j < controllerManager.Count; j++)
                {
                    if (controllerManager.at(i).Team != controllerManager.at(j).Team)
                    {
                        King kingEnemy = king(controllerManager.at(j));
                        if (check(controllerManager.at(i), kingEnemy))
                        {
                            HighLightMap.highLight(kingEnemy.Position, Color.yellow);
                            checkMessage.setTimer(3);
                            checkAudioSource.Play();
                        }
                    }
                }
            }
            if (Turn.Type == ControllerType.Human)
            {
                if (dead)
                {
                    allMoves = uglyMoves(Turn);
                }
                else
                {
                    allMoves = playerMoves;
                }
            }
            else
            {
                // The search runs off the main thread; Update applies its result once aiPick is
                // set.
                aiThread = new Thread(() => artificialIntelligence(1));
                aiThread.Start();
            }
            updateUndoButton();
        }
    }

    /// <summary>
    /// turn is assigned only here, in newGame and in userUndo, which keeps the cached side in step
    /// with controllerManager.
    /// </summary>
    public void switchTurn()
    {
        turn = controllerManager.switchTurn();
        forwardGame();
    }

    /// <summary>
    /// Finds the piece's entry in allMoves by position. A piece with no entry is ignored, an entry
    /// with no targets plays the Warning animation, and otherwise the targets are highlighted green
    /// and the piece is marked Selected.
    /// </summary>
    public void selectPiece(Piece piece)
    {
        if (piece == null)
        {
            return;
        }
        for (int i = 0; i < allMoves.Count; i++)
        {
            if (piece.Position == allMoves[i].MoveFrom)
            {
                if (allMoves[i].MoveTos.Count == 0)
                {
                    piece.GameObject.GetComponent<Animator>().SetTrigger("Warning");
                    return;
                }
                selectedMoves = allMoves[i];
                for (int j = 0; j < selectedMoves.MoveTos.Count; j++)
                {
                    HighLightMap.highLight(selectedMoves.MoveTos[j], Color.green);
                }
                piece.GameObject.GetComponent<Animator>().SetBool("Selected", true);
                return;
            }
        }
    }

    /// <summary>
    /// Reverses selectPiece's visuals; when nothing is selected it only sets selectedMoves to null.
    /// </summary>
    public void cancelSelection()
    {
        if (selectedMoves != null)
        {
            for (int i = 0; i < selectedMoves.MoveTos.Count; i++)
            {
                HighLightMap.hide(selectedMoves.MoveTos[i]);
            }
            Piece piece = Board.at(selectedMoves.MoveFrom);
            piece.GameObject.GetComponent<Animator>().SetBool("Selected", false);
            // Sends the piece's square again to its Mover.
            piece.updatePosition();
        }
        selectedMoves = null;
    }

    /// <summary>
    /// Applies the selected piece's move if targetPosition is one of its targets, and reports
    /// whether it did. Expects selectedMoves to be non-null, which clickCell ensures.
    /// </summary>
    public bool move(Vector2Int targetPosition)
    {
        for (int i = 0; i < selectedMoves.MoveTos.Count; i++)
        {
            if (selectedMoves.MoveTos[i] == targetPosition)
            {
                Piece mover = Board.at(selectedMoves.MoveFrom);
                if (mover.Type == PieceType.King)
                {
                    HighLightMap.hide(mover.Position);
                }
                // The selection is cleared before the move, while the piece still stands on
                // MoveFrom, where cancelSelection looks it up.
                cancelSelection();
                move(mover, targetPosition);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Applies a move with visuals and ends the turn; used both for human moves and for the
    /// computer's result in Update.
    /// </summary>
    public void move(Piece mover, Vector2Int moveTo)
    {
        if (mover.Type == PieceType.King)
        {
            HighLightMap.hide(mover.Position);
        }
        Piece target = Board.at(moveTo);
        if (target != null)
        {
            // kill plays the capture sound at the target square and hides the piece.
            target.kill();
            // Capturing a king removes its controller; checkMate returns true when that leaves the
            // game over.
            if (target.Type == PieceType.King && checkMate(target.Controller))
            {
                gameOver = true;
            }
        }
        // The captured piece, or null, is stored so that undo can put it back.
        passedMoves.Add(new Move(mover.Position, moveTo, target));
        // The mover is placed before removeAt, which still uses its old Position, and Position is
        // updated last.
        board.set(moveTo, mover);
        board.removeAt(mover.Position);
        mover.Position = moveTo;
        mover.updatePosition();
        switchTurn();
    }

    /// <summary>
    /// Handles the capture of a controller's king. If switchableWhenRemove is false, the game is
    /// over and an empty entry is still pushed so that undo's pop stays matched. Otherwise every
    /// alive piece of the controller is killed and taken off the board, the pieces are saved as one
    /// checkMates entry, and the controller is removed. The captured king is already dead at this
    /// point, so it is not in the saved list; undo revives it on its own.
    /// </summary>
    private bool checkMate(Controller controller)
    {
        if (!controllerManager.switchableWhenRemove(controller.Id))
        {
            checkMates.Add(new List<Piece>());
            return true;
        }
        List<Piece> checkMatePieces = new List<Piece>();
        for (int i = 0; i < pieces[controller.Id].Count; i++)
        {
            if (pieces[controller.Id][i].Alive)
            {
                pieces[controller.Id][i].kill();
                Board.removeAt(pieces[controller.Id][i].Position);
                checkMatePieces.Add(pieces[controller.Id][i]);
            }
        }
        checkMates.Add(checkMatePieces);
        controllerManager.removeController(controller.Id);
        return false;
    }

    /// <summary>
    /// Search-time counterpart of checkMate that only toggles Alive. When the game would end it
    /// pushes nothing, and backgroundMove then leaves the move unapplied, so backgroundUndo never
    /// has to pop for it.
    /// </summary>
    private bool backgroundCheckMate(Controller controller)
    {
        if (!controllerManager.switchableWhenRemove(controller.Id))
        {
            return true;
        }
        List<Piece> checkMatePieces = new List<Piece>();
        for (int i = 0; i < pieces[controller.Id].Count; i++)
        {
            if (pieces[controller.Id][i].Alive)
            {
                pieces[controller.Id][i].Alive = false;
                Board.removeAt(pieces[controller.Id][i].Position);
                checkMatePieces.Add(pieces[controller.Id][i]);
            }
        }
        checkMates.Add(checkMatePieces);
        controllerManager.removeController(controller.Id);
        return false;
    }

    /// <summary>
    /// Applies a move to the data only, for search and legality tests, and advances
    /// controllerManager's turn but not the cached turn. It returns true when the move is a king
    /// capture that ends the game; the capture is then reverted, nothing is applied, and the caller
    /// must skip backgroundUndo. On false the caller must call backgroundUndo once.
    /// </summary>
    private bool backgroundMove(Piece mover, Vector2Int moveTo)
    {
        Piece target = Board.at(moveTo);
        if (target != null)
        {
            target.Alive = false;
            if (target.Type == PieceType.King && backgroundCheckMate(target.Controller))
            {
                target.Alive = true;
                return true;
            }
        }
        passedMoves.Add(new Move(mover.Position, moveTo, target));
        Board.set(moveTo, mover);
        Board.removeAt(mover.Position);
        mover.Position = moveTo;
        controllerManager.switchTurn();
        return false;
    }

    /// <summary>
    /// Routes a tap during a human turn. With nothing selected, an own piece is selected and any
    /// other piece warns. Tapping the selected piece again deselects it. Any other square is tried
    /// as a move target, and an invalid target leaves the selection in place.
    /// </summary>
    public void clickCell(Vector2Int position)
    {
        if (!Board.inBoard(position))
        {
            return;
        }
        if (Turn.Type != ControllerType.Human)
        {
            return;
        }
        if (selectedMoves == null)
        {
            Piece piece = Board.at(position);
            if (piece != null)
            {
                if (piece.Controller.Id == Turn.Id)
                {
                    selectPiece(Board.at(position));
                }
                else
                {
                    piece.GameObject.GetComponent<Animator>().SetTrigger("Warning");
                }
            }
        }
        else if (Board.at(position) == Board.at(selectedMoves.MoveFrom))
        {
            cancelSelection();
        }
        else
        {
            move(position);
        }
    }

    /// <summary>
    /// Reverts the last move with visuals. The mover goes back to MoveFrom, MoveTo gets the
    /// captured piece or is emptied, and controllerManager.undo is called. A captured piece is
    /// revived, and for a king capture the last checkMates entry is popped and its pieces are
    /// returned to their squares. turn is not refreshed here; userUndo does that and then calls
    /// forwardGame.
    /// </summary>
    public void undo()
    {
        if (passedMoves.Count == 0)
        {
            return;
        }
        if (gameOver)
        {
            // Any undo reopens a finished game.
            gameOver = false;
        }

        Move lastMove = passedMoves[passedMoves.Count - 1];
        Board.set(lastMove.MoveFrom, Board.at(lastMove.MoveTo));
        Board.set(lastMove.MoveTo, lastMove.KilledPiece);
        board.at(lastMove.MoveFrom).Position = lastMove.MoveFrom;
        board.at(lastMove.MoveFrom).updatePosition();
        passedMoves.RemoveAt(passedMoves.Count - 1);
        cancelSelection();
        controllerManager.undo();
        if (lastMove.KilledPiece != null)
        {
            lastMove.KilledPiece.revive();
            if (lastMove.KilledPiece.Type == PieceType.King)
            {
                List<Piece> lastCheckMatePieces = checkMates[checkMates.Count - 1];
                for (int i = 0; i < lastCheckMatePieces.Count; i++)
                {
                    lastCheckMatePieces[i].revive();
                    Board.set(lastCheckMatePieces[i].Position, lastCheckMatePieces[i]);
                }
                checkMates.RemoveAt(checkMates.Count - 1);
            }
        }
    }

    /// <summary>
    /// Data-only twin of undo for the search. It has no empty-history check, because it follows a
    /// backgroundMove that returned false.
    /// </summary>
    private void backgroundUndo()
    {
        Move lastMove = passedMoves[passedMoves.Count - 1];
        Board.set(lastMove.MoveFrom, Board.at(lastMove.MoveTo));
        Board.set(lastMove.MoveTo, lastMove.KilledPiece);
        board.at(lastMove.MoveFrom).Position = lastMove.MoveFrom;
        passedMoves.RemoveAt(passedMoves.Count - 1);
        controllerManager.undo();
        if (lastMove.KilledPiece != null)
        {
            lastMove.KilledPiece.Alive = true;
            if (lastMove.KilledPiece.Type == PieceType.King)
            {
                List<Piece> lastCheckMatePieces = checkMates[checkMates.Count - 1];
                for (int i = 0; i < lastCheckMatePieces.Count; i++)
                {
                    lastCheckMatePieces[i].Alive = true;
                    Board.set(lastCheckMatePieces[i].Position, lastCheckMatePieces[i]);
                }
                checkMates.RemoveAt(checkMates.Count - 1);
            }
        }
    }

    /// <summary>
    /// Entry point of the search thread. A first untimed search at minDepth guarantees a move. Then
    /// depths from minDepth upward are searched under the time limit, each completed depth
    /// replacing the choice, until a search is cut off and its partial result is dropped. aiTarget
    /// is written before aiPick because Update takes a non-null aiPick as the signal to move.
    /// </summary>
    private void artificialIntelligence(int minDepth = 1, int maxDepth = int.MaxValue)
    {
        Piece mover;
        Vector2Int targetPosition;
        minimax(Turn.Team, minDepth, out mover, out targetPosition);
        Piece tmpMover = mover;
        Vector2Int tmpTargetPosition = targetPosition;
        for (int i = minDepth; i <= maxDepth; i++)
        {
            if (minimax(Turn.Team, i, out mover, out targetPosition, true))
            {
                tmpTargetPosition = targetPosition;
                tmpMover = mover;
            }
            else
            {
                aiTarget = tmpTargetPosition;
                aiPick = tmpMover;
                return;
            }
        }
        aiTarget = tmpTargetPosition;
        aiPick = tmpMover;
    }

    /// <summary>
    /// Root search for the side in controllerManager.Turn. Each pseudo-legal move is first scored
    /// by the material it captures from team's view: an enemy piece's value is added and an own
    /// piece's value subtracted. The move is then applied, scored further by minimaxHelper at a
    /// minimizing level, and undone. Only a strictly higher score replaces the choice, so ties keep
    /// the earlier move. Returns false when a timed search is cut off after some root move, and the
    /// outputs then hold only a partial best.
    /// </summary>
    private bool minimax(int team, int depth, out Piece mover, out Vector2Int moveTo, bool timeLimit = false)
    {
        mover = null;
        moveTo = default(Vector2Int);
        List<Moves> allMoves = uglyMoves(controllerManager.Turn);
        int max = int.MinValue;
        const int STARTER_POINTS = 0;
        int points = STARTER_POINTS;
        for (int i = 0; i < allMoves.Count; i++)
        {
            for (int j = 0; j < allMoves[i].MoveTos.Count; j++)
            {
                points = STARTER_POINTS;
                Piece target = Board.at(allMoves[i].MoveTos[j]);
                if (target != null)
                {
                    if (target.Controller.Team == team)
                    {
                        points = STARTER_POINTS - target.Points;
                    }
                    else
                    {
                        points = STARTER_POINTS + target.Points;
                    }
                }
                int currentPoint;
                // A true result means the capture ended the game and the move was not applied, so
                // its capture score stands and nothing is undone.
                if (backgroundMove(Board.at(allMoves[i].MoveFrom), allMoves[i].MoveTos[j]))
                {
                    currentPoint = points;
                }
                else
                {
                    currentPoint = minimaxHelper(team, depth, false, int.MinValue, int.MaxValue, points, timeLimit);
                    backgroundUndo();
                }

                if (currentPoint > max)
                {
                    max = currentPoint;
                    mover = Board.at(allMoves[i].MoveFrom);
                    moveTo = allMoves[i].MoveTos[j];
                }
                if (timeLimit)
                {
                    if (stopThinking || timeManager.time >= thinkingTime)
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Scores the position after a move. depth is decremented first, so a call made with depth 1
    /// returns points unchanged. With the root at depth 2, each reply is applied once: a root
    /// capture worth 3 answered by the loss of a piece worth 5 scores 3 - 5 = -2. A timed search
    /// that has run out of time also returns points. Maximizing and minimizing levels alternate.
    /// </summary>
    private int minimaxHelper(int team, int depth, bool isMaximasing, int alpha, int beta, int points, bool timeLimit = false)
    {
        if (--depth == 0)
        {
            return points;
        }
        if (timeLimit)
        {
            if (stopThinking || timeManager.time >= thinkingTime)
            {
                return points;
            }
        }
        int max;
        // If the side to move has no pseudo-legal move, the loops do not run and this level
        // returns int.MinValue when maximizing or int.MaxValue when minimizing.
        List<Moves> allMoves = uglyMoves(controllerManager.Turn);
        if (isMaximasing)
        {
            max = int.MinValue;
            for (int i = 0; i < allMoves.Count; i++)
            {
                for (int j = 0; j < allMoves[i].MoveTos.Count; j++)
                {
                    int newPoints = points;
                    Piece target = Board.at(allMoves[i].MoveTos[j]);
                    if (target != null)
                    {
                        if (target.Controller.Team == team)
                        {
                            newPoints = points - target.Points;
                        }
                        else
                        {
                            newPoints = points + target.Points;
                        }
                    }
                    int currentPoint;
                    // As at the root, a game-ending capture is scored without recursion or undo.
                    if (backgroundMove(Board.at(allMoves[i].MoveFrom), allMoves[i].MoveTos[j]))
                    {
                        currentPoint = newPoints;
                    }
                    else
                    {
                        currentPoint = minimaxHelper(team, depth, false, int.MinValue, int.MaxValue, newPoints, timeLimit);
                        backgroundUndo();
                    }

                    // alpha is raised to the best score found, and once beta <= alpha the
                    // remaining moves of this level are skipped.
                    if (currentPoint > max)
                    {
                        max = currentPoint;
                        if (max >= alpha)
                        {
                            alpha = max;
                            if (beta <= alpha)
                            {
                                return max;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            max = int.MaxValue;
            for (int i = 0; i < allMoves.Count; i++)
            {
                for (int j = 0; j < allMoves[i].MoveTos.Count; j++)
                {
                    int newPoints = points;
                    Piece target = Board.at(allMoves[i].MoveTos[j]);
                    if (target != null)
                    {
                        if (target.Controller.Team == team)
                        {
                            newPoints = points - target.Points;
                        }
                        else
                        {
                            newPoints = points + target.Points;
                        }
                    }
                    int currentPoint;
                    if (backgroundMove(Board.at(allMoves[i].MoveFrom), allMoves[i].MoveTos[j]))
                    {
                        currentPoint = newPoints;
                    }
                    else
                    {
                        currentPoint = minimaxHelper(team, depth, true, int.MinValue, int.MaxValue, newPoints, timeLimit);
                        backgroundUndo();
                    }
                    // beta is lowered to the lowest score found, and once beta <= alpha the
                    // remaining replies are skipped.
                    if (currentPoint < max)
                    {
                        max = currentPoint;
                        if (max <= beta)
                        {
                            beta = max;
                            if (beta <= alpha)
                            {
                                return max;
                            }
                        }
                    }
                }
            }
        }
        return max;
    }

    /// <summary>
    /// Legal moves for each alive piece of the controller, with one entry per piece even when its
    /// list ends up empty.
    /// </summary>
    public List<Moves> moves(Controller controller)
    {
        List<Moves> allMoves = new List<Moves>();
        for (int i = 0; i < pieces[controller.Id].Count; i++)
        {
            if (pieces[controller.Id][i].Alive)
            {
                allMoves.Add(moves(pieces[controller.Id][i]));
            }
        }
        return allMoves;
    }

    /// <summary>
    /// Filters the pseudo-legal targets. Each target is tried with backgroundMove and removed if
    /// the controller then in turn can reach the mover's king. A game-ending capture is kept
    /// without an undo. Only the controller whose turn follows the simulated move is tested as the
    /// threat.
    /// </summary>
    public Moves moves(Piece mover)
    {
        Moves moveTos = uglyMoves(mover);
        int i = 0;
        while (i < moveTos.MoveTos.Count)
        {
            if (backgroundMove(mover, moveTos.MoveTos[i]))
            {
                i += 1;
            }
            else
            {
                if (check(controllerManager.Turn, king(mover.Controller)))
                {
                    // Removing at i shifts the next target into i, so i is not advanced.
                    moveTos.MoveTos.RemoveAt(i);
                }
                else
                {
                    i += 1;
                }
                backgroundUndo();
            }
        }
        return moveTos;
    }

    /// <summary>
    /// True when any pseudo-legal target of threater lands on the king's square.
    /// </summary>
    public bool check(Controller threater, King king)
    {
        List<Moves> allMoves = uglyMoves(threater);
        for (int i = 0; i < allMoves.Count; i++)
        {
            for (int j = 0; j < allMoves[i].MoveTos.Count; j++)
            {
                if (allMoves[i].MoveTos[j] == king.Position)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Relies on newGame inserting each controller's king at index 0; the as cast yields null if
    /// another piece is there.
    /// </summary>
    private King king(Controller controller)
    {
        return pieces[controller.Id][0] as King;
    }

    /// <summary>
    /// Pseudo-legal moves: movement rules and blocking only, without testing whether the own king
    /// is left in check. Every alive piece gets an entry, which may be empty.
    /// </summary>
    public List<Moves> uglyMoves(Controller controller)
    {
        List<Moves> allMoves = new List<Moves>();
        for (int i = 0; i < pieces[controller.Id].Count; i++)
        {
            if (pieces[controller.Id][i].Alive)
            {
                allMoves.Add(uglyMoves(pieces[controller.Id][i]));
            }
        }
        return allMoves;
    }

    /// <summary>
    /// Pawns are handled on their own because their moves depend on Front, empty squares and
    /// captures; all other pieces walk their PieceMovement directions.
    /// </summary>
    public Moves uglyMoves(Piece mover)
    {
        Moves moveTos = new Moves(mover.Position);
        Vector2Int moveTo;
        if (mover.Type == PieceType.Pawn)
        {
            Pawn basePawn = mover as Pawn;
            // Front Down advances toward larger y with the double step from row 1; otherwise the
            // pawn advances toward smaller y with the double step from row 6.
            if (basePawn.Front == Direction.Down)
            {
                moveTo = new Vector2Int(mover.Position.x, mover.Position.y + 1);
                if (Board.inBoard(moveTo) && Board.at(moveTo) == null)
                {
                    moveTos.MoveTos.Add(moveTo);
                }
                // Diagonal steps are added only as captures of another team's piece.
                moveTo = new Vector2Int(mover.Position.x - 1, mover.Position.y + 1);
                if (Board.inBoard(moveTo))
                {
                    Piece hit = Board.at(moveTo);
                    if (hit != null)
                    {
                        if (hit.Controller.Team != basePawn.Controller.Team)
                        {
                            moveTos.MoveTos.Add(moveTo);
                        }
                    }
                }
                moveTo = new Vector2Int(mover.Position.x + 1, mover.Position.y + 1);
                if (Board.inBoard(moveTo))
                {
                    Piece hit = Board.at(moveTo);
                    if (hit != null)
                    {
                        if (hit.Controller.Team != basePawn.Controller.Team)
                        {
                            moveTos.MoveTos.Add(moveTo);
                        }
                    }
                }
                // The double step needs both the passed square and the landing square to be empty;
                // from row 1 the landing row 3 is on the board, so no bounds test is made.
                moveTo = new Vector2Int(mover.Position.x, mover.Position.y + 2);
                if (mover.Position.y == 1)
                {
                    if (Board.at(new Vector2Int(mover.Position.x, mover.Position.y + 1)) == null && Board.at(moveTo) == null)
                    {
                        moveTos.MoveTos.Add(moveTo);
                    }
                }
            }
            else
            {
                moveTo = new Vector2Int(mover.Position.x, mover.Position.y - 1);
                if (Board.inBoard(moveTo) && Board.at(moveTo) == null)
                {
                    moveTos.MoveTos.Add(moveTo);
                }
                moveTo = new Vector2Int(mover.Position.x - 1, mover.Position.y - 1);
                if (Board.inBoard(moveTo))
                {
                    Piece hit = Board.at(moveTo);
                    if (hit != null)
                    {
                        if (hit.Controller.Team != basePawn.Controller.Team)
                        {
                            moveTos.MoveTos.Add(moveTo);
                        }
                    }
                }
                moveTo = new Vector2Int(mover.Position.x + 1, mover.Position.y - 1);
                if (Board.inBoard(moveTo))
                {
                    Piece hit = Board.at(moveTo);
                    if (hit != null)
                    {
                        if (hit.Controller.Team != basePawn.Controller.Team)
                        {
                            moveTos.MoveTos.Add(moveTo);
                        }
                    }
                }
                moveTo = new Vector2Int(mover.Position.x, mover.Position.y - 2);
                if (mover.Position.y == 6)
                {
                    if (Board.at(new Vector2Int(mover.Position.x, mover.Position.y - 1)) == null && Board.at(moveTo) == null)
                    {
                        moveTos.MoveTos.Add(moveTo);
                    }
                }
            }
        }
        else
        {
            // Each direction takes one step, and repetitive directions keep sliding until they
            // leave the board or are blocked. A same-team piece stops the slide before its square,
            // while another team's piece is added and then stops it. For a rook at (0,0) moving
            // (1,0) with an enemy at (3,0), the targets are (1,0), (2,0) and (3,0).
            for (int i = 0; i < mover.Moves.Count; i++)
            {
                bool repetitive = mover.Moves[i].Repetitive;
                moveTo = mover.Position;
                do
                {
                    moveTo += mover.Moves[i].Direction;
                    if (Board.inBoard(moveTo))
                    {
                        Piece hit = Board.at(moveTo);
                        if (hit == null)
                        {
                            moveTos.MoveTos.Add(moveTo);
                        }
                        else
                        {
                            if (hit.Controller.Team == mover.Controller.Team)
                            {
                                repetitive = false;
                            }
                            else
                            {
                                moveTos.MoveTos.Add(moveTo);
                                repetitive = false;
                            }
                        }
                    }
                    else
                    {
                        repetitive = false;
                    }
                } while (repetitive);
            }
        }
        return moveTos;
    }

    /// <summary>
    /// Starts a match. A running search is asked to stop and is joined first, since it works on the
    /// board this method replaces. On the first call the singleton is set before the Board is
    /// built, because piece constructors instantiate prefabs through GameManager.Game; later calls
    /// destroy the old board instead. The new board is then scanned to fill pieces per controller
    /// Id, kings first, and forwardGame prepares the first turn.
    /// </summary>
    public void newGame(ControllerType type1, Color color1, ControllerType type2, Color color2)
    {
        if (aiThread != null)
        {
            stopThinking = true;
            aiThread.Join();
            stopThinking = false;
        }
        if (Game == null)
        {
            gameManager = this;
        }
        else
        {
            Board.destroy();
        }
        controllerManager = new ControllerManager();
        board = new Board(controllerManager, type1, color1, type2, color2, cellSize, surfaceHeight);
        highLightMap = new HighLightMap(board, prefab(Prefabs.Cell));
        passedMoves = new List<Move>();
        checkMates = new List<List<Piece>>();
        pieces = new List<List<Piece>>();
        allMoves = null;
        selectedMoves = null;
        turn = controllerManager.Turn;
        gameOver = false;
        aiPick = null;
        timeManager.reset();
        // pieces[Id] indexing needs controller Ids running from 0 to Count - 1.
        for (int i = 0; i < controllerManager.Count; i++)
        {
            pieces.Add(new List<Piece>());
        }
        for (Vector2Int position = new Vector2Int(); position.x < Board.SIZE_X; position.x += 1)
        {
            for (position.y = 0; position.y < Board.SIZE_Y; position.y += 1)
            {
                Piece piece = Board.at(position);
                if (piece != null)
                {
                    if (piece.Type == PieceType.King)
                    {
                        pieces[piece.Controller.Id].Insert(0, piece);
                    }
                    else
                    {
                        pieces[piece.Controller.Id].Add(piece);
                    }
                }
            }
        }
        forwardGame();
    }

    // Update is called once per frame
    void Update()
    {
        // On a computer turn, a published aiPick is applied here on the main thread and then
        // cleared, so it is applied once.
        if (Turn.Type == ControllerType.Computer)
        {
            if (aiPick != null)
            {
                move(aiPick, aiTarget);
                aiPick = null;
            }
        }
        else
        {
            // On a human turn, only a single touch that ends without movement counts as a tap.
            if (Input.touchCount == 1)
            {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Ended)
                {
                    if (touch.deltaPosition == Vector2.zero)
                    {
                        RaycastHit hit;
                        if (!Physics.Raycast(Camera.main.ScreenPointToRay(touch.position), out hit))
                        {
                            // A tap that hits nothing clears the selection.
                            cancelSelection();
                        }
                        else
                        {
                            if (hit.transform.CompareTag("Board"))
                            {
                                // A board hit is converted from world space into board-local space
                                // before Board.position maps it to a square. A piece hit uses the
                                // piece's local position, since pieces are children of the board's
                                // transform.
                                Vector2Int clickPosition = Board.position(Board.GameObject.transform.InverseTransformPoint(hit.point));
                                clickCell(clickPosition);
                            }
                            else if (hit.transform.CompareTag("Piece"))
                            {
                                Vector2Int clickPosition = Board.position(hit.transform.localPosition);
                                clickCell(clickPosition);
                            }
                        }
                    }

                }
            }

        }
    }

    /// <summary>
    /// Undoes moves until it is a human's turn again. Each pass records who is in turn and undoes
    /// once, and the loop continues while the turn changed and now belongs to a computer. With a
    /// history of a human move then a computer move and the human to move, the first pass returns
    /// the turn to the computer and the second to the human. An empty history leaves the turn
    /// unchanged, which ends the loop.
    /// </summary>
    public void userUndo()
    {
        int id;
        do
        {
            id = controllerManager.Turn.Id;
            undo();
        } while (id != controllerManager.Turn.Id && controllerManager.Turn.Type == ControllerType.Computer);
        turn = controllerManager.Turn;
        forwardGame();
    }
}
