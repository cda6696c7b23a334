using UnityEngine;

/// <summary>
/// Base for grid movers. It caches the physics components and the reciprocal of moveTime.
/// </summary>
public class MovingObject : MonoBehaviour
{

    public LayerMask blockingLayer;             //Layer on which collision will be checked.


    private BoxCollider2D boxCollider;          //The BoxCollider2D component attached to this object.
    private Rigidbody2D rb2D;                   //The Rigidbody2D component attached to this object.
    public float moveTime = 0.1f;           //Time it will take object to move, in seconds.
    /// <summary>
    /// Public, so an Inspector value is overwritten in Start.
    /// </summary>
    public float inverseMoveTime;               //Used to make movement more efficient.
    
    //Protected, virtual functions can be overridden by inheriting classes.
    protected virtual void Start ()
    {
       
        //Get a component reference to this object's BoxCollider2D
        boxCollider = GetComponent <BoxCollider2D> ();

        //Get a component reference to this object's Rigidbody2D
        rb2D = GetComponent <Rigidbody2D> ();

        //By storing the reciprocal of the move time we can use it by multiplying instead of dividing, this is more efficient.
        inverseMoveTime = 1f / moveTime;
    }
    
}
