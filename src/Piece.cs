/*
 * Base class for all pieces. It holds the controller, board square, movement directions, point
 * value and alive flag, and drives the model through its Mover component. kill and revive change
 * Alive and also hide or show the model, while the search changes Alive directly so that nothing
 * visible happens.
 */
using UnityEngine;
using System.Collections.Generic;

public class Piece
{
    protected PieceType type;
    protected Controller controller;
    protected GameObject gameObject;
    protected Vector2Int position;
    protected List<PieceMovement> moves = new List<PieceMovement>();
    protected Board board;
    protected Mover mover;
    protected int points;
    protected bool alive;

    protected Piece(Board board, Vector2Int position, PieceType type, GameObject gameObject, Controller controller, PiecePoints points)
    {
        this.board = board;
        // The model is tinted with the controller's colour and must carry a Renderer and a Mover
        // component.
        gameObject.GetComponent<Renderer>().material.color = controller.Color;
        mover = gameObject.GetComponent<Mover>();
        this.gameObject = gameObject;
        Position = position;
        this.type = type;
        this.controller = controller;
        this.points = (int)points;
        alive = true;
        // Position is set before this call, which reads it to send the model toward its square.
        updatePosition();
    }

    public Board Board
    {
        get
        {
            return board;
        }
    }

    public PieceType Type
    {
        get
        {
            return type;
        }
    }

    public Controller Controller
    {
        get
        {
            return controller;
        }
    }

    public List<PieceMovement> Moves
    {
        get
        {
            return moves;
        }
    }

    public GameObject GameObject
    {
        get
        {
            return gameObject;
        }
    }

    public Vector2Int Position
    {
        get
        {
            return position;
        }
        set
        {
            position = value;
        }
    }

    public int Points
    {
        get
        {
            return points;
        }
    }

    /// <summary>
    /// Search code flips this flag without hiding the model; kill and revive do both.
    /// </summary>
    public bool Alive
    {
        get
        {
            return alive;
        }
        set
        {
            alive = value;
        }
    }

    /// <summary>
    /// Also plays the capture sound on the highlight cell at Position, so Position must still be
    /// the captured square.
    /// </summary>
    public void kill()
    {
        GameManager.Game.HighLightMap.smash(Position);
        Alive = false;
        GameObject.SetActive(false);
    }

    public void revive()
    {
        Alive = true;
        GameObject.SetActive(true);
    }

    public void updatePosition()
    {
        mover.Target = Board.position(Position);
    }
}
