// The rules that the jobs rest on: legal moves, the computer's search and the end of a game,
// the turn order with its undo snapshots, and the choices on the two-player screen.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MoveRuleTests : Play {
    /// <summary>
    /// Lists each target cell of the piece on (column, row) as x,y, in the order moves() gives
    /// them. An empty string means the piece has no legal move.
    /// </summary>
    private static string movesOf(int column, int row) {
        return string.Join(" ", game.moves(game.Board.at(new Vector2Int(column, row))).MoveTos.Select(m => m.x + "," + m.y));
    }

    [Fact]
    public void pawnsStepAndTakeAndSlidersStopAtAPieceOrTheEdge() {
        // After e4 and d5 the e-pawn may step to 4,3 or take on 3,3, and the d-pawn may step one
        // or two. The bishop, queen, knight and king stop before their own pieces, and the bishop
        // stops at the edge on 0,2.
        play(GAME, "tap 4 6|tap 4 4|tap 3 1|tap 3 3");
        Assert.Equal("4,3 3,3", movesOf(4, 4));
        Assert.Equal("3,5 3,4", movesOf(3, 6));
        Assert.Equal("4,6 3,5 2,4 1,3 0,2", movesOf(5, 7));
        Assert.Equal("4,6 5,5 6,4 7,3", movesOf(3, 7));
        Assert.Equal("4,6 5,5 7,5", movesOf(6, 7));
        Assert.Equal("4,6", movesOf(4, 7));
    }

    [Fact]
    public void noMoveMayLeaveTheOwnKingAttacked() {
        // After e4, d5 and the bishop to b5, the king on e8 is checked through d7. The five
        // answers are c6, the knight to c6 or d7, and the bishop or queen to d7. The king has
        // none, since d7 stays on the bishop's line.
        play(GAME, "tap 4 6|tap 4 4|tap 3 1|tap 3 3|tap 5 7|tap 1 3");
        Assert.Equal(5, legalMoves());
        Assert.Equal("", movesOf(4, 0));
        Assert.Equal("3,1", movesOf(3, 0));
    }

    [Fact]
    public void undoRevivesATakenPiece() {
        // After exd5, one undo puts both pawns back and returns the turn to white.
        string screen = play(GAME, "tap 4 6|tap 4 4|tap 3 1|tap 3 3|tap 4 4|tap 3 3", "press undo");
        Assert.Equal("kP ", cell(screen, 3, 3));
        Assert.Equal("wP ", cell(screen, 4, 4));
        Assert.Equal(0, game.Turn.Id);
    }

    [Fact]
    public void takingTheKingEndsTheGameForTheSideThatTookIt() {
        // Side 1 is the computer, and these taps rely on its answers leaving the cells free: the
        // bishop goes c4 then f7, then the queen's h4 checks the king. The queen then takes the
        // king itself, and userUndo brings back the position before that capture.
        string screen = play("press players2|press typeNext 1|press newGame|marker found",
            "tap 4 6|tap 4 4|tap 5 7|tap 2 4|tap 2 4|tap 5 1|tap 3 7|tap 7 3");
        Assert.Equal("kK#", cell(screen, 4, 0));
        screen = play("tap 7 3", "tap 4 0");
        Assert.StartsWith("== Victory ==", screen);
        Assert.Contains("victory: WHITE", screen);
        game.userUndo();
        screen = play("wait 1");
        Assert.Equal("kK#", cell(screen, 4, 0));
        Assert.Equal("wQ ", cell(screen, 7, 3));
    }

    [Fact]
    public void theSearchAnswersTheOpponentsBestReplyFromTheThirdPly() {
        play(GAME, "tap 4 6|tap 4 5|tap 6 0|tap 5 2|tap 6 7|tap 5 5|tap 4 1|tap 4 3|tap 5 7|tap 3 5");
        // The arguments are the mover's team, depth 3, two out slots that receive the chosen piece
        // and target cell, and false. Black's pawn going e5 to e4 attacks both the bishop on d3
        // and the knight on f3, so white saves one at the second ply and loses the other at the
        // third.
        object[] args = { game.Turn.Team, 3, null, null, false };
        typeof(GameManager).GetMethod("minimax", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(game, args);
        Vector2Int from = ((Piece)args[2]).Position, to = (Vector2Int)args[3];
        Assert.Equal("4,3 4,4", from.x + "," + from.y + " " + to.x + "," + to.y);
    }
}

public class TurnOrderTests {
    /// <summary>
    /// Each team number becomes a human controller, with ids counting from 0 in the order added.
    /// </summary>
    private static ControllerManager manager(params int[] teams) {
        ControllerManager manager = new ControllerManager();
        foreach (int team in teams)
            manager.addController(team, ControllerType.Human, Color.white);
        return manager;
    }

    [Fact]
    public void undoRestoresEachSnapshotInTurnAndUndoesLaterChanges() {
        // After two switches the turn is on id 2. Making it a computer and undoing moves the turn
        // to 1 and also reverts the type. Undos stop at 0, and after clear the next controller
        // gets id 0 again.
        ControllerManager turns = manager(1, 2, 3);
        Assert.Equal(0, turns.undo().Id);
        turns.switchTurn();
        turns.switchTurn();
        turns.Turn.Type = ControllerType.Computer;
        Assert.Equal(1, turns.undo().Id);
        Assert.Equal(0, turns.undo().Id);
        Assert.Equal(0, turns.undo().Id);
        Assert.Equal(ControllerType.Human, turns.controller(2).Type);
        turns.switchTurn();
        turns.clear();
        Assert.Equal(0, turns.Count);
        Assert.Equal(0, turns.addController(1, ControllerType.Human, Color.white).Id);
        Assert.Equal(0, turns.undo().Id);
    }

    [Fact]
    public void removingAControllerKeepsTheTurnOrder() {
        // removeController takes an id and succeeds only once. With the turn on id 1 removed, the
        // next switch reaches id 2 and the one after wraps to 0.
        ControllerManager turns = manager(1, 2, 3);
        turns.switchTurn();
        Assert.True(turns.removeController(1));
        Assert.False(turns.removeController(1));
        Assert.Equal(2, turns.switchTurn().Id);
        Assert.Equal(0, turns.NextTurn.Id);
    }

    [Fact]
    public void switchableWhenRemoveNeedsTwoTeamsLeft() {
        // This holds only when the other controllers still cover two teams. Teams 1,1,2 without id
        // 0 keep 1 and 2, while 1,2,2 without id 0 leave only team 2.
        Assert.False(manager(1, 2).switchableWhenRemove(0));
        Assert.False(manager(1, 1, 2).switchableWhenRemove(2));
        Assert.True(manager(1, 1, 2).switchableWhenRemove(0));
        Assert.True(manager(1, 2, 1).switchableWhenRemove(0));
        Assert.False(manager(1, 2, 2).switchableWhenRemove(0));
    }

    private static CircularList<string> list(int index, params string[] items) {
        CircularList<string> list = new CircularList<string>();
        list.AddRange(items);
        list.Index = index;
        return list;
    }

    [Fact]
    public void removalsLeaveTheCursorSoTheNextStepReachesTheNeighbour() {
        // In A,B,C with the cursor on B, removing B as forwarding makes the next forward give C.
        // Removing an item before the cursor keeps it on C, and the backwarding forms mirror this.
        CircularList<string> items = list(1, "A", "B", "C");
        items.RemoveAtAsForwarding(1);
        Assert.Equal("C", items.forward());
        items = list(0, "A", "B", "C");
        items.RemoveAtAsForwarding(0);
        Assert.Equal("B", items.forward());
        items = list(2, "A", "B", "C");
        items.RemoveAtAsForwarding(0);
        Assert.Equal("C", items.Current);
        items = list(2, "A", "B", "C");
        items.RemoveAtAsBackwarding(2);
        Assert.Equal("B", items.backward());
        items = list(2, "A", "B", "C");
        items.RemoveAtAsBackwarding(0);
        Assert.Equal("C", items.Current);
        items = list(0, "A", "B", "C");
        items.RemoveCurrentAsForwarding();
        Assert.Equal("B", items.forward());
        items = list(2, "A", "B", "C");
        items.RemoveCurrentAsBackwarding();
        Assert.Equal("B", items.backward());
    }

    [Fact]
    public void insertionsKeepTheCursorOnItsItemAndTheEndsWrap() {
        // The first insert into an empty list becomes current, and inserts on either side keep the
        // cursor on B. A,B,C wraps both ways, an index equal to the count throws, and after Clear
        // the first Add is current.
        CircularList<string> items = new CircularList<string>();
        items.InsertAsForwarding(0, "B");
        Assert.Equal("B", items.Current);
        items.InsertAsBackwarding(0, "A");
        Assert.Equal("B", items.Current);
        items.InsertAsForwarding(2, "C");
        Assert.Equal("B", items.Current);
        Assert.Equal("A", items.Previous);
        Assert.Equal("C", items.forward());
        Assert.Equal("A", items.Next);
        Assert.Equal("A", items.forward());
        Assert.Equal("C", items.Previous);
        Assert.Throws<System.IndexOutOfRangeException>(() => items.Index = 3);
        items.Clear();
        items.Add("D");
        Assert.Equal("D", items.Current);
    }
}

public class ColorChoiceTests : Play {
    [Fact]
    public void theTwoSidesNeverShareAColour() {
        play("press players2");
        // The first 20 presses step colours forward and the last 20 back, on side 1 every third
        // time and otherwise on side 0. After each press the sides differ, and a black marker
        // shows exactly when that side is black.
        for (int i = 0; i < 40; ++i) {
            play(i < 20 ? (i % 3 == 0 ? "press colorNext 1" : "press colorNext 0") : (i % 3 == 0 ? "press colorPrev 0" : "press colorPrev 1"));
            Assert.NotEqual(scene.colorSelecter.images[0].color, scene.colorSelecter.images[1].color);
            for (int side = 0; side < 2; ++side)
                Assert.Equal(scene.colorSelecter.getColor(side) == Color.black, scene.colorSelecter.blacks[side].activeSelf);
        }
    }
}
