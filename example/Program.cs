/*
 * The example: the host's part for a player at a terminal. Builds the scene, shows the main menu,
 * then reads one line at a time (see ../README.md), carries it out and prints the screen.
 */
using System;

public static class Program {
    public static void Main() {
        Scene scene = Scene.build();
        Player player = new Player(scene, true);
        player.run(0.1f);
        Console.Write(player.screen());
        string input;
        while ((input = Console.ReadLine()) != null) {
            Console.WriteLine("> " + input);
            string said = player.line(input);
            if (said.Length > 0)
                Console.WriteLine(said);
            Console.Write(player.screen());
        }
    }
}
