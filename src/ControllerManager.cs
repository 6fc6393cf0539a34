/*
 * Keeps the turn order as a CircularList of controllers whose cursor marks whose turn it is.
 * switchTurn saves a snapshot of the whole list before advancing, and undo restores the latest
 * snapshot, giving a stack with one entry per switch. clear wipes both the list and the snapshots,
 * which Board relies on before adding its two controllers.
 */
using System.Collections.Generic;
using UnityEngine;

public class ControllerManager {
    private List<CircularList<Controller>> backups;
    private CircularList<Controller> turns;

    public ControllerManager() {
        backups = new List<CircularList<Controller>>();
        turns   = new CircularList<Controller>();
    }

    public Controller Turn {
        get { return turns.Current; }
    }

    public Controller at(int index) {
        return turns[index];
    }

    public Controller NextTurn {
        get { return turns.Next; }
    }

    public int Count {
        get { return turns.Count; }
    }

    public Controller addController(int team, ControllerType type, Color color) {
        // The id is the current count, so after clear the ids run 0, 1, 2 in order of addition.
        Controller controller = new Controller(turns.Count, team, type, color);
        turns.Add(controller);
        return controller;
    }

    private void backupTurns() {
        CircularList<Controller> backup = new CircularList<Controller>();

        for (int i = 0; i < turns.Count; ++i) {
            backup.Add(turns[i].deepClone());
        }
        backup.Index = turns.Index;

        backups.Add(backup);
    }

    /// <summary>
    /// The restored list holds the cloned Controller objects, not the instances handed out earlier,
    /// so after an undo match controllers by Id rather than by reference. With no snapshot, the
    /// current turn is returned unchanged.
    /// </summary>
    public Controller undo() {
        if (backups.Count == 0)
            return Turn;

        turns = backups[backups.Count - 1];
        backups.RemoveAt(backups.Count - 1);

        return Turn;
    }

    public Controller controller(int id) {
        for (int i = 0; i < turns.Count; ++i) {
            if (turns[i].Id == id)
                return turns[i];
        }
        return null;
    }

    public void clear() {
        turns.Clear();
        backups.Clear();
    }

    public Controller switchTurn() {
        backupTurns();
        return turns.forward();
    }

    public bool removeController(int id) {
        for (int i = 0; i < Count; ++i) {
            if (turns[i].Id == id) {
                // RemoveAtAsForwarding adjusts the cursor so the next switchTurn reaches the
                // controller after the removed one; no snapshot is taken here.
                turns.RemoveAtAsForwarding(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true when at least two different teams would remain among the other controllers once
    /// the given one is removed. Example: with teams [1, 1, 2], removing the last gives false; with
    /// [1, 2, 1], removing the head compares teams 2 and 1 and gives true. Two or fewer controllers
    /// always give false.
    /// </summary>
    public bool switchableWhenRemove(int id) {
        if (Count <= 2)
            return false;

        if (turns.Head.Id == id) {
            int team = turns[1].Team;
            for (int i = 2; i < Count; ++i) {
                if (turns[i].Team != team) {
                    return true;
                }
            }
        }

        else {
            int team = turns.Head.Team;
            for (int i = 1; i < Count; ++i) {
                if (turns[i].Id != id && turns[i].Team != team) {
                    return true;
                }
            }
        }

        return false;
    }
}
