// One test for each thing a player does in the game, played through the example's scene.
using System;
using UnityEngine;
using Xunit;

public class JobTests : Play {
    [Fact]
    public void menusLeadBetweenTheScreensAndQuitEndsTheProgram() {
        Assert.StartsWith("== Main ==", play());
        Assert.StartsWith("== Options ==", play("press options"));
        Assert.StartsWith("== Main ==", play("press back"));
        Assert.StartsWith("== Players2 ==", play("press players2"));
        // player.line returns a message rather than an empty string when the screen lacks the
        // button, so pause is refused here.
        Assert.Equal("the screen doesn't offer pause", player.line("press pause"));
        Assert.StartsWith("== Play ==", play("press newGame"));
        Assert.StartsWith("== Paused ==", play("press pause"));
        Assert.StartsWith("== Play ==", play("press continueGame"));
        Assert.StartsWith("== Main ==", play("press pause", "press mainMenu"));
        // The handler returns false, so the stub's Quit stops before Environment.Exit and the test
        // process lives on. It is removed afterwards because the event is static and would outlive
        // this test.
        bool quit = false;
        Func<bool> handler = () => { quit = true; return false; };
        Application.wantsToQuit += handler;
        play("press quit");
        Application.wantsToQuit -= handler;
        Assert.True(quit);
    }

    [Fact]
    public void eachSideChoosesHumanOrComputerButNeverBothComputer() {
        // Making side 0 a computer flips side 1 back to Human, so the two sides never both play as
        // computer.
        string screen = play("press players2", "press typeNext 1");
        Assert.Contains("side 0: Human", screen);
        Assert.Contains("side 1: Computer", screen);
        screen = play("press typeNext 0");
        Assert.Contains("side 0: Computer", screen);
        Assert.Contains("side 1: Human", screen);
        screen = play("press typePrev 1");
        Assert.Contains("side 0: Human", screen);
        Assert.Contains("side 1: Computer", screen);
    }

    [Fact]
    public void eachSideChoosesItsColourAndBlackShowsItsMarker() {
        string screen = play("press players2");
        // The trailing newline checks that no marker text follows a colour other than black.
        Assert.Contains("side 0: Human, White\n", screen);
        Assert.Contains("side 1: Human, Black (black marker)", screen);
        screen = play("press colorNext 0");
        Assert.Contains("side 0: Human, Blue\n", screen);
        screen = play("press colorPrev 1", "press colorPrev 0");
        Assert.Contains("side 0: Human, Black (black marker)", screen);
        Assert.Contains("side 1: Human, White\n", screen);
    }

    [Fact]
    public void newGameSetsUpThePiecesInTheChosenColoursOnceTheMarkerIsFound() {
        // No board line is drawn until the marker is found. Side 1's pieces then fill the top row
        // and side 0's the bottom row. The first letter follows each side's colour, so side 1
        // shows b here instead of the k seen for black elsewhere.
        string screen = play("press players2", "press colorNext 1", "press newGame");
        Assert.DoesNotContain("board turned", screen);
        screen = play("marker found");
        Assert.Equal(new[] { "bR", "bN", "bB", "bQ", "bK", "bB", "bN", "bR" }, Array.ConvertAll(new[] { 0, 1, 2, 3, 4, 5, 6, 7 }, c => cell(screen, c, 0).Substring(0, 2)));
        Assert.Equal(new[] { "wR", "wN", "wB", "wQ", "wK", "wB", "wN", "wR" }, Array.ConvertAll(new[] { 0, 1, 2, 3, 4, 5, 6, 7 }, c => cell(screen, c, 7).Substring(0, 2)));
        Assert.Equal(8, count(screen, "bP"));
        Assert.Equal(8, count(screen, "wP"));
        // White moves first, and 20 is the full opening count: two steps for each of the 8 pawns
        // plus two cells for each knight.
        Assert.Equal(0, game.Turn.Id);
        Assert.Equal(20, legalMoves());
    }

    [Fact]
    public void tappingAPieceLightsItsMovesAndTappingAgainOrBesideTheBoardCancels() {
        play(GAME);
        // Tapping the e-pawn marks it * and lights both cells it can reach with +. Tapping it
        // again clears every mark and plays no sound.
        string screen = play("tap 4 6");
        Assert.Equal("wP*", cell(screen, 4, 6));
        Assert.Equal(" .+", cell(screen, 4, 5));
        Assert.Equal(" .+", cell(screen, 4, 4));
        screen = play("tap 4 6");
        Assert.Equal("wP ", cell(screen, 4, 6));
        Assert.Equal(" . ", cell(screen, 4, 5));
        Assert.DoesNotContain("heard", screen);
        // A piece that can't be chosen gets !. The black pawn isn't the mover's, and every cell
        // the rook could reach is blocked.
        Assert.Equal("kP!", cell(play("tap 4 1"), 4, 1));
        Assert.Equal("wR!", cell(play("tap 0 7"), 0, 7));
        Assert.Equal("wN*", cell(play("tap 6 7"), 6, 7));
        // Column 9 lies off the board, so the tap drops the knight's selection and the cells it
        // lit.
        screen = play("tap 9 5");
        Assert.Equal("wN ", cell(screen, 6, 7));
        Assert.Equal(" . ", cell(screen, 5, 5));
    }

    [Fact]
    public void tappingALitCellMovesThePieceTakesWithASmashAndPassesTheTurn() {
        // After 2.5 seconds the move plays the slide sound and the clock reads 00:00 again, so it
        // times the turn now running.
        play(GAME, "wait 2.5");
        string screen = play("tap 4 6", "tap 4 4");
        Assert.Equal("wP ", cell(screen, 4, 4));
        Assert.Equal(" . ", cell(screen, 4, 6));
        Assert.Contains("heard: slide\n", screen);
        Assert.Contains("clock: 00:00", screen);
        Assert.Equal("wP!", cell(play("tap 4 4"), 4, 4));
        // Black plays d7 to d5 and the white pawn takes it, which plays the smash sound and leaves
        // seven black pawns.
        screen = play("tap 3 1", "tap 3 3", "tap 4 4", "tap 3 3");
        Assert.Equal("wP ", cell(screen, 3, 3));
        Assert.Contains("smash", screen);
        Assert.Equal(7, count(screen, "kP"));
    }

    [Fact]
    public void checkLightsTheKingShowsTheMessageForThreeSecondsAndLeavesOnlyMovesOutOfIt() {
        // e4, f6 and the queen to h4 check the black king on e8 along the diagonal. g7 to g6 is
        // the only answer, so the a-pawn shows ! and the CHECK message is gone after three
        // seconds.
        string screen = play(GAME, "tap 4 6|tap 4 4|tap 5 1|tap 5 2|tap 3 7|tap 7 3");
        Assert.Equal("kK#", cell(screen, 4, 0));
        Assert.Contains("CHECK", screen);
        Assert.Contains("check", screen.Substring(screen.IndexOf("heard:")));
        Assert.Equal(1, legalMoves());
        Assert.Equal("kP!", cell(play("tap 0 1"), 0, 1));
        Assert.DoesNotContain("CHECK", play("wait 3.1"));
    }

    [Fact]
    public void aSideWithNoLegalMoveLosesAndTheVictoryScreenNamesTheWinner() {
        // Fool's mate: f3, e5, g4 and the queen to h4 leave white with no legal move.
        string screen = play(GAME, "tap 5 6|tap 5 5|tap 4 1|tap 4 3|tap 6 6|tap 6 4|tap 3 0|tap 7 4");
        Assert.StartsWith("== Victory ==", screen);
        Assert.Contains("victory: BLACK", screen);
        Assert.Contains("victory-music", screen);
    }

    [Fact]
    public void theComputerAnswersOnItsTurn() {
        // The computer playing side 1 answers e4 here with a7 to a6, and the turn returns to
        // white.
        string screen = play("press players2|press typeNext 1|press newGame|marker found", "tap 4 6", "tap 4 4");
        Assert.Equal("kP ", cell(screen, 0, 2));
        Assert.Equal(" . ", cell(screen, 0, 1));
        Assert.Equal(0, game.Turn.Id);

        // A new game started while the computer still thinks: its search stops and leaves the new board alone.
        play("press pause|press options|slide 5|press back|press mainMenu|press players2|press typeNext 0");
        scene.uiManager.newGame();
        scene.uiManager.pause();
        scene.uiManager.mainMenu();
        scene.uiManager.players2();
        // The 6-second wait outlasts the 5-second thinking time. Counting cells that start with w
        // or k still gives 16 pieces a side, with all 20 opening moves.
        screen = play("press typePrev 0|press newGame|marker found|wait 6");
        Assert.Equal(16, count(screen, "w"));
        Assert.Equal(16, count(screen, "k"));
        Assert.Equal(20, legalMoves());
    }

    [Fact]
    public void theSliderSetsTheThinkingTime() {
        Assert.Contains("thinking time: 3sec", play("press options", "slide 3"));
        Assert.Equal(3, scene.gameManager.thinkingTime);
    }

    [Fact]
    public void undoTakesBackTheHumansMoveAndTheComputersReply() {
        string screen = play("press players2|press typeNext 1|press newGame|marker found", "tap 4 6", "tap 4 4");
        Assert.Contains("buttons: pause undo", screen);
        // One undo takes back both e4 and the computer's a6, and the undo button disappears.
        screen = play("press undo");
        Assert.Equal("wP ", cell(screen, 4, 6));
        Assert.Equal(" . ", cell(screen, 4, 4));
        Assert.Equal("kP ", cell(screen, 0, 1));
        Assert.Equal(" . ", cell(screen, 0, 2));
        Assert.Contains("buttons: pause\n", screen);
        Assert.Equal(20, legalMoves());
    }

    [Fact]
    public void theClockRunsWhilePlayingStopsInTheMenusAndCanBeHidden() {
        // The clock shows whole seconds, so 2.5 seconds reads 00:02, and it doesn't advance while
        // paused.
        Assert.Contains("clock: 00:02", play(GAME, "wait 2.5"));
        Assert.Contains("clock: 00:02", play("press pause", "wait 2"));
        // Back from options opened on the pause screen returns there, and with showTime off no
        // clock line is drawn.
        string screen = play("press options", "press showTime", "press back");
        Assert.StartsWith("== Paused ==", screen);
        Assert.DoesNotContain("clock", screen);
    }

    [Fact]
    public void theSoundSwitchMutesAndUnmutesAllSound() {
        Assert.Contains("sounds: OFF", play("press options", "press sounds"));
        Assert.DoesNotContain("heard", play("press back", GAME, "tap 4 6", "tap 4 4"));
        play("press pause", "press options", "press sounds", "press back", "press continueGame");
        Assert.Contains("heard: slide", play("tap 3 1", "tap 3 3"));
    }

    [Fact]
    public void theBoardStaysHiddenUntilTheMarkerIsFoundAndTheMessageShowsAfterTenSeconds() {
        // The message needs ten seconds without the marker: it is absent at 9 seconds and shown at
        // 10.5. Losing the marker again keeps the board on screen.
        string screen = play("press players2", "press newGame", "wait 9");
        Assert.DoesNotContain("marker not found", screen);
        screen = play("wait 1.5");
        Assert.Contains("marker not found", screen);
        Assert.DoesNotContain("board turned", screen);
        screen = play("marker found");
        Assert.DoesNotContain("marker not found", screen);
        Assert.Contains("board turned", screen);
        Assert.Contains("board turned", play("marker lost"));
    }

    [Fact]
    public void draggingTurnsTheBoardAndTapsStillLandOnTheirCell() {
        play(GAME);
        // A drag of 200 turns the board to 270 degrees, yet tapping 4,6 still selects the e-pawn.
        // After deselecting, a second drag reaches 180 and the knight on 1,7 is still found.
        Assert.Contains("board turned 270 degrees", play("drag 200"));
        string screen = play("tap 4 6");
        Assert.Equal("wP*", cell(screen, 4, 6));
        Assert.Equal(" .+", cell(screen, 4, 4));
        Assert.Contains("board turned 180 degrees", play("tap 4 6", "drag 200"));
        Assert.Equal("wN*", cell(play("tap 1 7"), 1, 7));
    }
}
