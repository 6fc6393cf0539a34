/*
 * Abstract component base on a piece's model; Piece.updatePosition assigns Target, the board-space
 * point the model is sent toward.
 */
using UnityEngine;

public abstract class Mover : MonoBehaviour
{
    protected Vector3 target;
    protected bool isMoving;

    [SerializeField]
    protected float totalTime;

    public virtual Vector3 Target
    {
        get;
        set;
    }

    public float TotalTime
    {
        get
        {
            return totalTime;
        }
        set
        {
            totalTime = value;
        }
    }

    public bool IsMoving
    {
        get
        {
            return isMoving;
        }
    }
}
