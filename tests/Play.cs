// Plays the example's scene as a player would, in frames of fixed length.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play {
    protected const string GAME = "press players2|press newGame|marker found";
    protected Scene scene;
    protected Player player;

    protected Play() {
        typeof(GameManager).GetField("gameManager", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        AudioListener.volume = 1;
        scene = Scene.build();
        player = new Player(scene, false);
        player.run(0.1f);
        player.screen();
    }

    // Carries out the lines, each a list split by |, and returns the screen.
    protected string play(params string[] lines) {
        foreach (string line in lines.SelectMany(l => l.Split('|')))
            Assert.Equal("", player.line(line));
        return player.screen();
    }

    // The cell (column, row) as the screen draws it: colour and kind, then its mark.
    protected static string cell(string screen, int column, int row) {
        string[] lines = screen.Split('\n');
        int top = System.Array.FindIndex(lines, l => l.StartsWith("    0")) + 1;
        return lines[top + row].Substring(3 + 4 * column, 3);
    }

    protected static int count(string screen, string piece) {
        int found = 0;
        for (int row = 0; row < 8; ++row)
            for (int column = 0; column < 8; ++column)
                if (cell(screen, column, row).StartsWith(piece)) ++found;
        return found;
    }

    protected static GameManager game {
        get { return GameManager.Game; }
    }

    protected static int legalMoves() {
        return game.moves(game.Turn).Sum(m => m.MoveTos.Count);
    }
}
