/*
 * Rolling enemy built on BasePathFind and driven mostly by its animator states. Update runs the
 * base sight logic; then, in "Unroll" or "JumpOutAndRollUp" with the player visible, it locks a
 * straight line toward the player: start point, distance, per-step movement and an overshoot
 * length. FixedUpdate replaces the base movement: in "Roll" it moves by _movement until the
 * distance travelled would pass _length and then triggers "stopMoving"; in "Stop Roll" it keeps
 * going until _length2 and then triggers "unroll". Collisions, knockback or losing the target end
 * the roll early.
 */
using UnityEngine;

public class Enemy2MovementScript : BasePathFind
{
    [SerializeField] 
    private float _moveSpeed;

    [SerializeField]
    private float _overshoot;

    [SerializeField]
    public bool _targeted;


    [SerializeField]
    private float _length;
    [SerializeField]
    private float _length2;
    [SerializeField]
    private Vector3 _startPos;
    [SerializeField]
    private Vector3 _moveDir;
    [SerializeField]
    private Vector3 _movement;

    protected override void Awake()
    {
        base.Awake();

        _targeted = false;
    }

    // Update is called once per frame
    protected override void Update()
    {
        if(_uIManager._menuOpen)
            return;

        // Hiding again makes the base Update use the short ray and the "See" trigger.
        if(_animator.GetCurrentAnimatorStateInfo(0).IsName("Unroll"))
            _out = false;

        // Clears pending triggers when the cycle restarts, so old ones cannot fire later.
        if(_animator.GetCurrentAnimatorStateInfo(0).IsName("RollAgain"))
        {
            _animator.ResetTrigger("playerGone");
            _animator.ResetTrigger("stopMoving");
            _animator.ResetTrigger("See");
            _animator.ResetTrigger("unroll");
        }

        base.Update();

        if(_animator.GetCurrentAnimatorStateInfo(0).IsName("Unroll") || _animator.GetCurrentAnimatorStateInfo(0).IsName("JumpOutAndRollUp"))
        {   
            if(_player == null) //dodge bug where previous measurement is taken, cause length becomes 0 and unrolling checks fails because of that
                return;

            _targeted = true;

            _startPos = transform.position;

            _length = (_player.transform.position - transform.position).magnitude;
            _moveDir = _player.transform.position - transform.position;

            _movement = _moveDir.normalized * _moveSpeed;

            // Example: _length 4, step 0.2 and _overshoot 5 give 4 + 0.2 + 1 = 5.2.
            _length2 = _length + _movement.magnitude + _movement.magnitude * _overshoot;
        }

        // Rolling without a locked target sends it back to hiding.
        if(_animator.GetCurrentAnimatorStateInfo(0).IsName("Roll") && !_targeted)
        {
            _animator.SetTrigger("playerGone");
            _out = false;
        }
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        // Touching anything while rolling ends the roll and queues the unroll.
        if(_animator.GetCurrentAnimatorStateInfo(0).IsName("Roll") ||
            _animator.GetCurrentAnimatorStateInfo(0).IsName("Stop Roll"))
        {
            _animator.SetTrigger("stopMoving");
            _animator.SetTrigger("unroll");
        }
    }

    protected override void FixedUpdate()
    {
        if(_uIManager._menuOpen)
            return;

        // RegularMovement is never called here, so the base waypoint chase is not used.
        AfterMovement();
        Movement();
        KnockbackMovement();
    }

    private void AfterMovement() //basically an overshoot
    {
        if(!_animator.GetCurrentAnimatorStateInfo(0).IsName("Stop Roll"))
            return;

        if(_knockedBack)
        {
            return;
        } 

        _targeted = false;

        // Checked before moving, so "unroll" fires one step before the total distance would pass
        // _length2.
        if(_length2 < _movement.magnitude + (transform.position - _startPos).magnitude)
        {
            _animator.SetTrigger("unroll");
        }

        _rb.MovePosition(transform.position + _movement); //moving for a frame
    }

    private void Movement()
    {
        if(!_animator.GetCurrentAnimatorStateInfo(0).IsName("Roll"))
            return;

        if(_knockedBack)
        {
            _animator.SetTrigger("stopMoving");
            return;
        } 

        // Stops when the next step would pass _length, or when no movement was ever locked.
        if(_length < _movement.magnitude + (transform.position - _startPos).magnitude || _movement.magnitude == 0) //nasty, but should work
        {
            _animator.SetTrigger("stopMoving");
        }

        _rb.MovePosition(transform.position + _movement);
    }
}
