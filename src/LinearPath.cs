/*
 * Moves an object along waypoint transforms one index at a time, flipping the sprite and setting
 * the animator's Speed value. Run starts the movement. At either end of the path the object stops
 * in the Endpoint state with its direction reversed, so the next Run walks back the other way.
 * isFinish reports that stop.
 */
using UnityEngine;

public class LinearPath : MonoBehaviour
{
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private SpriteRenderer _spriteRenderer;
    [SerializeField]
    private MovementType movementType = MovementType.Idle; 
    [SerializeField]
    private int moveingTo = 1;
    [SerializeField]
    private Transform[] path;
    private float maxDistance = 0.1f;
    [SerializeField]
    private int movementDirection = 1;
    [SerializeField]
    private float speed;


    private Vector3 lastPosition;
    // Update is called once per frame
    void Update()
    {
        if(movementType == MovementType.Endpoint)
        {
            return;
        }
        if(movementType == MovementType.Moveing)
        {
            transform.position = Vector2.MoveTowards(transform.position, path[moveingTo].position, Time.deltaTime * speed);
            // The normalized frame delta has a squared length of 1 while the object moves and 0
            // when it stays put, so Speed works as a moving flag.
            var direction = (lastPosition - transform.position).normalized;
            _spriteRenderer.flipX = lastPosition.x > transform.position.x;
            _animator.SetFloat("Speed", direction.sqrMagnitude);
            lastPosition = transform.position;
        }
        
        // Comparing squared distances avoids a square root. The threshold is 0.1 units.
        if ((transform.position - path[moveingTo].position).sqrMagnitude < maxDistance * maxDistance)
        {
            moveingTo += movementDirection;
            // For example, walking backwards from index 0, moveingTo becomes -1. It is clamped
            // back to 0 and the direction flips to forward.
            if (moveingTo < 0)
            {
                 movementDirection = 1; 
                 moveingTo = 0;
                _animator.SetFloat("Speed", 0);
                movementType = MovementType.Endpoint;
                return; 
            }
            if (moveingTo >= path.Length)
            {
                movementDirection = -1;
                moveingTo = path.Length - 1;
                _animator.SetFloat("Speed", 0);
                movementType = MovementType.Endpoint;
            }
        }
    }

    public void Run()
    {
        movementType = MovementType.Moveing;
    }

    public bool isFinish()
    {
        return movementType == MovementType.Endpoint;
    }
}
