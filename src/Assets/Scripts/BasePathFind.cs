/*
 * Drives a 2D enemy that stays hidden, with its collider off, until its animator reaches a
 * spawn-in state, and then chases the player. Each Update it looks for a player collider inside
 * _range and casts a ray toward it against the obstacle layers. On a clear line of sight, a hidden
 * enemy triggers the "See" animation and a visible one queues the hit position in _destinations.
 * FixedUpdate then steps toward the first destination with Rigidbody2D.MovePosition and separately
 * plays out any knockback that other scripts set through _knockedBack and _knockback. Movement and
 * sight checks pause while the UI menu is open.
 */
using System.Collections.Generic;
using UnityEngine;

public class BasePathFind : MonoBehaviour
{
    [SerializeField]
    protected float _speed = 1;
    /// <summary>
    /// Amount taken off each knockback axis per physics step; with _knockback (2, 0) and 0.1 the
    /// push lasts 20 steps.
    /// </summary>
    public float _decelleration = 0.1f;
    [SerializeField]
    protected Rigidbody2D _rb;

    /// <summary>
    /// Result of the latest range overlap, overwritten every Update.
    /// </summary>
    private Collider2D _playerCollider;

    [SerializeField]
    protected bool _out;

    [SerializeField]
    protected Animator _animator;

    [SerializeField]
    protected Collider2D _collider;

    public int _expReward = 1;

    protected Vector2 _target;

    protected GameManager _gameManager;

    [SerializeField]
    protected float _range;

    [SerializeField]
    protected LayerMask _pLayerMask;
    [SerializeField]
    protected LayerMask _pLayerObstacleMask;

    protected Collider2D _player;

    /// <summary>
    /// Waypoints consumed front-first by RegularMovement; Update clears the list and adds at most
    /// one entry, so movement always aims at the latest sighting.
    /// </summary>
    public List<Vector2> _destinations;

    protected UI_Manager _uIManager;

    public bool _knockedBack;

    /// <summary>
    /// Written externally, for example by the player's bark; while _knockedBack is true,
    /// RegularMovement is skipped and this vector is applied and decayed each physics step.
    /// </summary>
    public Vector2 _knockback;
    
    protected virtual void Awake()
    {
        if(_collider == null)
            _collider = GetComponent<Collider2D>();

        // Kept off until a spawn-in state is reached, so the enemy cannot be touched or hit while
        // hidden.
        _collider.enabled = false;

        if(_animator == null)
            _animator = GetComponent<Animator>();

        _uIManager = FindFirstObjectByType<UI_Manager>();

        _target = new Vector2();
        _destinations = new List<Vector2>();

        if(_rb == null)
            _rb = GetComponent<Rigidbody2D>();
    }

    protected virtual void Update()
    {
        if(!_out)
        {
            // Any of these four states counts as spawned in; this block runs before the menu
            // check, so the reveal still happens while the menu is open.
            if(_animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") ||
            _animator.GetCurrentAnimatorStateInfo(0).IsName("JumpOut") ||
            _animator.GetCurrentAnimatorStateInfo(0).IsName("JumpOutAndRollUp") ||
            _animator.GetCurrentAnimatorStateInfo(0).IsName("RollAgain")) //spawn in
            {
                _out = true;
                _collider.enabled = true;
            }
        }

        if(_uIManager._menuOpen)
            return;

        _player = null;

        // Cleared every frame, so the enemy stops as soon as the player leaves range or sight.
        _destinations.Clear();

        _playerCollider = Physics2D.OverlapCircle(transform.position, _range, _pLayerMask);

        if(_playerCollider == null)
            return;
        
        _target = _playerCollider.gameObject.transform.position;

        RaycastHit2D hit;
        // The ray stops at the first collider in the obstacle mask, so the player only counts as
        // seen when it is that first hit; a wall in between blocks sight.
        if(_out)
            hit = Physics2D.Raycast(transform.position, _playerCollider.transform.position - transform.position, _range, _pLayerObstacleMask);
        else
            hit = Physics2D.Raycast(transform.position, _playerCollider.transform.position - transform.position, 7f, _pLayerObstacleMask);
        
        if(hit.collider != null && hit.collider.CompareTag("Player"))
        {
            _player = hit.collider;

            if(!_out)
            {
                // Triggers "See" only from these two waiting states, so the trigger is not
                // re-fired in the middle of other animations.
                if(_animator.GetCurrentAnimatorStateInfo(0).IsName("AnticipationAnticipation") || _animator.GetCurrentAnimatorStateInfo(0).IsName("Unroll"))
                    _animator.SetTrigger("See");
            }
            else
            {
                _destinations.Add(hit.collider.transform.position);
            }
        }
    }

    protected virtual void FixedUpdate()
    {
        if(_uIManager._menuOpen)
            return;

        // Hidden enemies neither move nor take knockback.
        if(!_out)
            return;

        RegularMovement();
        KnockbackMovement();
    }

    protected void RegularMovement()
    {
        // Reset every step and set true again only when there is a destination to move toward.
        _animator.SetBool("moving", false);

        if(_destinations.Count == 0 || _knockedBack)
            return;

        // Adds the collider's vertical offset so the collider centre, not the transform pivot, is
        // steered onto the destination.
        Vector3 position = transform.position + new Vector3(0, _collider.offset.y);

        _animator.SetBool("moving", true);

        Vector3 destination = _destinations[0];
        Vector2 direction = destination - position;

        Vector3 movement = direction.normalized * _speed * Time.fixedDeltaTime;

        // If this step would reach or pass the target, the enemy snaps onto it and drops the
        // waypoint; with _speed 1 and fixedDeltaTime 0.02, the step is 0.02, so it snaps once
        // within 0.02 units.
        if(movement.magnitude < (destination - position).magnitude)
            _rb.MovePosition(transform.position + movement);
        else
        {
            _rb.MovePosition(destination - new Vector3(0, _collider.offset.y));
            _destinations.RemoveAt(0);
        }
    }

    protected void KnockbackMovement()
    {
        if(!_knockedBack)
            return;
        
        // For the rolling enemy, knockback interrupts a roll and clears its targeting.
        if(this is Enemy2MovementScript)
        {
          if(_animator.GetCurrentAnimatorStateInfo(0).IsName("Roll"))
            {
                _animator.SetTrigger("stopMoving");
            }
        }
        
        if(this is Enemy2MovementScript)
        {
            (this as Enemy2MovementScript)._targeted = false;
        }

        // The full value is applied before decay, so the first step moves by the unreduced
        // knockback.
        _rb.MovePosition(transform.position + new Vector3(_knockback.x, _knockback.y));

        // Each axis decays toward zero on its own and clamps there, so the push can bend as the
        // shorter axis ends first.
        if(_knockback.x > 0)
        { //deccelerating from positive side
            _knockback.x -= _decelleration; //decreasing speed
            if(_knockback.x < 0)
                _knockback.x = 0; //at 0 or less we stop
        }
        else if(_knockback.x < 0)
        { //deccelerating from negative side
            _knockback.x += _decelleration; //decreasing speed
            if(_knockback.x > 0)
                _knockback.x = 0; //at 0 or more we stop
        }

        if(_knockback.y > 0)
        { //deccelerating from positive side
            _knockback.y -= _decelleration; //decreasing speed
            if(_knockback.y < 0)
                _knockback.y = 0; //at 0 or less we stop
        }
        else if(_knockback.y < 0)
        { //deccelerating from negative side
            _knockback.y += _decelleration; //decreasing speed
            if(_knockback.y > 0)
                _knockback.y = 0; //at 0 or more we stop
        }

        // Clamping makes the magnitude reach exactly zero, so this equality check does end the
        // knockback.
        if(_knockback.magnitude == 0)
        {
            _knockedBack = false;

            if(this is Enemy2MovementScript)
            {
                // For the rolling enemy, "unroll" fires only if the animator is in "Stop Roll" at
                // the moment knockback ends.
                if(_animator.GetCurrentAnimatorStateInfo(0).IsName("Stop Roll"))
                {
                    _animator.SetTrigger("unroll");
                }
            }
            
        }
    }
}
