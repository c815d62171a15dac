/*
 * Moves the player from raw axis input. Update reads and normalizes the direction and drives the
 * walk animation. FixedUpdate flips the sprite and moves the rigidbody by that direction, scaled
 * by the stat-based speed. Death, pause or a stun stops both.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [SerializeField] private Rigidbody2D _rigidbody;
    [SerializeField] private PlayerStats _playerStats;
    [SerializeField] private SpriteRenderer _spriteRenderer;
    [SerializeField] private PlayerDamage playerDamage;
    [SerializeField] private PlayerInstance playerInstance;
    private Vector2 _movement;
    private bool _isAttack;
    private bool _isPause;

    public bool IsAttack
    {
        set => _isAttack = value;
    }

    public bool IsPause
    {
        set => _isPause = value;
    }
    
    public bool IsWalking => _movement.magnitude > 0;

    void Update()
    {
        if (playerDamage.IsDead || _isPause || !playerInstance.PlayerStats.IsWalkable())
        {
            playerInstance.PlayerAnimator.HorizontalAnimation(0);
            return;
        }

        _movement.x = Input.GetAxisRaw("Horizontal");
        _movement.y = Input.GetAxisRaw("Vertical");
        // Normalizing keeps diagonal input from moving faster, e.g. (1, 1) becomes about (0.707,
        // 0.707).
        _movement = _movement.normalized;

        playerInstance.PlayerAnimator.HorizontalAnimation(_movement.sqrMagnitude);
    }
    void FixedUpdate()
    {
        if (playerDamage.IsDead || _isPause || !playerInstance.PlayerStats.IsWalkable())
        {
            return;
        }
        
        if (_movement.magnitude > 0)
        {
            // While attacking, the facing stays put, so the sprite does not turn mid-attack.
            if (_movement.x > 0 && !_isAttack)
            {
                _spriteRenderer.flipX = false;
            }
            else if (_movement.x < 0 && !_isAttack)
            {
                _spriteRenderer.flipX = true;
            }
            
            // With a speed of 5 the animation plays at 2x, so 2.5 is the speed that plays it at
            // 1x.
            playerInstance.PlayerAnimator.SetMoveSpeedMultiplier(_playerStats.CurrentMoveSpeed()/2.5f);
            _rigidbody.MovePosition(_rigidbody.position + _movement * _playerStats.CurrentMoveSpeed() * Time.fixedDeltaTime);
        }
    }
}
