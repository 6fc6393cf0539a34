/*
 * Describes one player slot: an id fixed at creation, a team and a controller type that can
 * change, and a colour. Only code in the same assembly can construct one.
 */
using UnityEngine;

public class Controller {
    private int id;
    private int team;
    private ControllerType type;
    private bool active;
    private Color color;

    internal Controller(int id, int team, ControllerType type, Color color) {
        this.id = id;
        this.team = team;
        this.type = type;
        this.color = color;
    }

    /// <summary>
    /// Copies id, team, type and colour into a new instance, so later changes to Team or Type on
    /// one copy do not affect the other.
    /// </summary>
    public Controller deepClone() {
        return new Controller(Id, Team, Type, Color);
    }

    public int Id {
        get { return id; }
    }

    public int Team {
        get { return team; }
        set { team = value; }
    }

    public ControllerType Type {
        get { return type; }
        set { type = value; }
    }

    public Color Color {
        get { return color; }
    }
}
