/*
 * Player controller: Update reads input and FixedUpdate applies the motion. Update handles the
 * bite (left mouse), the bark (right mouse, which costs stomach and knocks back and damages
 * enemies in range), the dash request (Space), head aiming at the cursor, and per-axis
 * deceleration. FixedUpdate adds _input to _currentSpeed, clamps it per axis, moves the
 * Rigidbody2D by it or by a dash vector, and plays out knockback set by ContactDmg. A stomach at
 * or below _weakStomachThreshold percent blocks barking and quarters top speed; when the first
 * knockback ends with a Collar object present, a one-time collar scene starts.
 */
using UnityEngine;

public class Doge : MonoBehaviour
{
    [SerializeField]
    public float _baseAttackPower = 1f;

    /// <summary>
    /// Per-axis cap on _currentSpeed, measured in world units per physics step because speed is
    /// added directly to position.
    /// </summary>
    [SerializeField]
    Vector2 _baseTopSpeed = new Vector2(1, 1);

    [SerializeField]
    public float _baseHp = 3;

    public float _attackPower;

    //HP
    public float _maxHp;
    public float _hp;

    //Bark
    public float _barkDamage = 0;

    //Stomach
    public float _baseStomach = 10;
    public float _maxStomach;
    public float _stomach;
    /// <summary>
    /// A percentage of _maxStomach: with _maxStomach 10 and a threshold of 20, the weak state
    /// starts at 2 or less.
    /// </summary>
    public float _weakStomachThreshold = 20f;

    //movement
    private Vector2 _topSpeed;
    private Vector2 _currentSpeed;

    [SerializeField]
    private float _accelleration = 0.1f;
    /// <summary>
    /// Taken off per frame in DogeMove when an axis has no input or reversed input.
    /// </summary>
    [SerializeField]
    private float _decelleration = 0.1f;

    //Head
    [SerializeField]
    private GameObject _dogeHead;

    [SerializeField]
    private GameObject _dogeHead2;

    [SerializeField]
    private GameObject _dogeCollar;

    [SerializeField]
    private GameObject _dogeCollarPrefab;

    [SerializeField]
    private float _minAngleHead;

    [SerializeField]
    private float _maxAngleHead;
    
    //Bite
    [SerializeField]
    private GameObject _dogeBiteAnimation;

    [SerializeField]
    private float _biteTime;
    /// <summary>
    /// Counts down the bite duration; reaching zero starts _biteCooldownTimer.
    /// </summary>
    private float _biteTimer;

    [SerializeField]
    private float _biteCooldown;
    private float _biteCooldownTimer;

    //Bark
    private float _barkTimer;
    [SerializeField]
    private float _barkCooldown;
    [SerializeField]
    private float _barkRange;
    [SerializeField]
    private float _barkPushback;
    [SerializeField]
    private float _barkCost = 1;
    [SerializeField]
    private LayerMask _enemyMask;
    private float _barkCooldownTimer;

    //Body
    [SerializeField]
    public GameObject _dogeBody;

    private UI_Manager _uIManager;
    private GameManager _gameManager;

    private Rigidbody2D _rb;
    /// <summary>
    /// Set in Update and read in FixedUpdate; it is not re-read during a dash, so the dash
    /// direction stays locked.
    /// </summary>
    private Vector2 _input;

    //dashing
    private bool _dashing;
    [SerializeField]
    private float _dashTime;

    [SerializeField]
    private float _dashForce;

    [SerializeField]
    private float _dashCooldown;
    private float _dashCooldownTimer;

    private float _dashTimer;

    private AudioSource _headAudioSource;
    [SerializeField]
    private AudioClip Bite1;
    [SerializeField]
    private AudioClip Bite2;
    [SerializeField]
    private AudioClip Bark;

    private Animator _bodyAnimator;

    public bool _knockedBack;
    
    public Vector2 _knockBackForce;

    public float _iFramesPerHit;

    /// <summary>
    /// Counted down every unpaused frame; ContactDmg ignores hits while it is above zero and resets
    /// it to _iFramesPerHit.
    /// </summary>
    public float _iFrames;
    
    private void Awake()
    {
        // Runtime stats are derived from the base values here, so other scripts can change the
        // current values without touching the bases.
        _barkDamage = 0;
        _topSpeed = _baseTopSpeed;

        _maxStomach = _baseStomach;
        _stomach = _maxStomach;

        _attackPower = _baseAttackPower;

        _maxHp = _baseHp;
        _hp = _maxHp;

        _bodyAnimator = _dogeBody.GetComponent<Animator>();

        _uIManager = FindFirstObjectByType<UI_Manager>();

        _rb = GetComponent<Rigidbody2D>();

        _currentSpeed = new Vector2(0, 0);

        _headAudioSource = _dogeHead2.GetComponent<AudioSource>();
    }

    // Start is called before the first frame update
    private void Start()
    {
        _gameManager = FindFirstObjectByType<GameManager>();

        // If the menu is open at start, the collar state is not applied.
        if(_uIManager._menuOpen)
            return;

        if(_gameManager._collarDone)
        {
            _dogeCollar.SetActive(false);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if(_uIManager._menuOpen)
        {
            _bodyAnimator.SetFloat("magnitude", 0);
            return;
        }
            
        DogeBite();
        DogeBark();

        DogeDash();

        HeadTurn();

        DogeMove();

        // The menu case already returned, so this always runs here; the timer keeps falling below
        // zero.
        if(!_uIManager._menuOpen)
            _iFrames -= Time.deltaTime;
    }

    private void DogeBite()
    {
        // Both timers freeze while the Bite animation plays, so the cooldown only runs after it.
        if(_dogeHead2.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Bite"))
            return;

        if(_biteCooldownTimer > 0)
            _biteCooldownTimer -= Time.deltaTime;

        if(_biteTimer > 0)
        {
            _biteTimer -= Time.deltaTime;

            // A new bite needs both the bite timer and the cooldown at or below zero.
            if(_biteTimer <= 0)
                _biteCooldownTimer = _biteCooldown;
        }

        if(Input.GetMouseButtonDown(0) && _biteTimer <= 0f && _biteCooldownTimer <= 0f)
        {
            _dogeBiteAnimation.SetActive(true);

            BiteSound();

            _dogeHead2.GetComponent<Animator>().SetTrigger("Bite");
            _biteTimer = _biteTime;
        }
    }

    private void DogeBark()
    {
        // This returns before the cooldown ticks, so the bark cooldown also freezes while the
        // stomach is weak.
        if((_stomach / _maxStomach) * 100 <= _weakStomachThreshold)
            return;

        if(_barkCooldownTimer > 0)
            _barkCooldownTimer -= Time.deltaTime;

        if(Input.GetMouseButtonDown(1) && _barkCooldownTimer <= 0 && _stomach >= _barkCost)
        {
            // Each collider found on _enemyMask is expected to carry BasePathFind and EnemyHP; it
            // is pushed directly away from the player.
            foreach(Collider2D collider in Physics2D.OverlapCircleAll(transform.position, _barkRange, _enemyMask))
            {
                collider.GetComponent<BasePathFind>()._knockedBack = true;
                collider.GetComponent<BasePathFind>()._knockback = ((collider.transform.position - transform.position).normalized * _barkPushback);

                collider.GetComponent<EnemyHP>()._enemyHP -= _barkDamage;
                collider.GetComponent<EnemyHP>().CheckDeath();
            }
        
            _stomach -= _barkCost;

            _headAudioSource.PlayOneShot(Bark);

            _dogeHead2.GetComponent<Animator>().SetTrigger("Bark");
            _barkCooldownTimer = _barkCooldown;
        }
    }

    private void DogeMove()
    {
        if(!_dashing)
            _input = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        else
        {
            // A dash with no input goes toward the side the body faces, read from the sign of
            // localScale.x.
            if(_input.magnitude == 0)
            {
                if(transform.localScale.x < 0) //left
                    _input = Vector2.left;
                else //right
                    _input = Vector2.right;
            }
        }

        // Keeps diagonals from being faster: (1, 1) becomes about (0.707, 0.707).
        if(_input.magnitude > 1)
            _input /= _input.magnitude;

        // Only deceleration happens here; acceleration toward the input is done in FixedUpdate.
        if(_currentSpeed.x > 0 && _input.x <= 0)
        { //deccelerating from positive side
            _currentSpeed.x -= _decelleration; //decreasing speed
            if(_currentSpeed.x < 0)
                _currentSpeed.x = 0; //at 0 or less we stop
        }
        else if(_currentSpeed.x < 0 && _input.x >= 0)
        { //deccelerating from negative side
            _currentSpeed.x += _decelleration; //decreasing speed
            if(_currentSpeed.x > 0)
                _currentSpeed.x = 0; //at 0 or more we stop
        }

        if(_currentSpeed.y > 0 && _input.y <= 0)
        { //deccelerating from positive side
            _currentSpeed.y -= _decelleration; //decreasing speed
            if(_currentSpeed.y < 0)
            {
                _currentSpeed.y = 0; //at 0 or less we stop
                return;
            }
        }
        else if(_currentSpeed.y < 0 && _input.y >= 0)
        { //deccelerating from negative side
            _currentSpeed.y += _decelleration; //decreasing speed
            if(_currentSpeed.y > 0)
                _currentSpeed.y = 0; //at 0 or more we stop
        }
    }

    private void DogeDash()
    {
        // The dash only starts here; DogeDashAndMove moves it and ends it when _dashTimer runs
        // out.
        if(Input.GetKeyDown(KeyCode.Space) && !_dashing && _dashCooldownTimer <= 0)
        {
            _dashing = true;
            _dashTimer = _dashTime;
            return;
        }

        if(_dashCooldownTimer > 0)
            _dashCooldownTimer -= Time.deltaTime;
    }

    private void HeadTurn()
    {
        //find target angle
        Vector3 target = Camera.main.ScreenToWorldPoint(Input.mousePosition) - (Vector3.forward * Camera.main.transform.position.z) - _dogeHead.transform.position;
        // Mouse position has z 0, so ScreenToWorldPoint returns a point at the camera's depth;
        // subtracting the camera z brings it to the z 0 plane before the head position is taken
        // off.
        _dogeHead.transform.right = target;

        //limit turn angle
        float turnAngle = _dogeHead.transform.localRotation.eulerAngles.z;
        // Maps the euler angle into -180..180.
        if(turnAngle > 180f)
            turnAngle -= 360;

        // Angles past 90 are mirrored back to the front: 120 becomes 60 and -150 becomes -30, so
        // aiming behind the dog tilts the head instead of flipping it.
        if(Mathf.Abs(turnAngle) > 90)
        {
            float diff = Mathf.Abs(turnAngle) - 90;
            if(turnAngle < 0)
                turnAngle = -90 + diff;
            else
                turnAngle = 90 - diff;
        }

        turnAngle = Mathf.Clamp(turnAngle, _minAngleHead, _maxAngleHead);

        if(turnAngle < 0)
            turnAngle += 360f;

        // Sets the world rotation, replacing the direction assigned above.
        _dogeHead.transform.rotation = Quaternion.AngleAxis(turnAngle, Vector3.forward);
    }

    private void FixedUpdate()
    {
        if(_uIManager._menuOpen)
            return;
        
        DogeDashAndMove();
        KnockBackMove();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Any collision ends a dash early and starts the cooldown.
        if(_dashing)
        {
            _dashing = false;
            _dashCooldownTimer = _dashCooldown;
        }
    }

    private void DogeDashAndMove()
    {
        // Input-driven movement stops during knockback, and _currentSpeed keeps its value until
        // knockback ends.
        if(_knockedBack)
            return;

        _topSpeed = _baseTopSpeed;

        // Example: a base of (1, 1) becomes (0.25, 0.25).
        if((_stomach / _maxStomach) * 100 <= _weakStomachThreshold)
            _topSpeed = _baseTopSpeed / 4;

        _currentSpeed += _input * _accelleration;

        //top speed check
        if(_currentSpeed.x > _topSpeed.x)
            _currentSpeed.x = _topSpeed.x;
        
        if(_currentSpeed.y > _topSpeed.y)
            _currentSpeed.y = _topSpeed.y;

        if(_currentSpeed.x < -_topSpeed.x)
            _currentSpeed.x = -_topSpeed.x;

        if(_currentSpeed.y < -_topSpeed.y)
            _currentSpeed.y = -_topSpeed.y;



        // Stays zero when not dashing, so it only feeds the animation speed during a dash.
        Vector3 dash = new Vector3();
        if(!_dashing)
        {
            _rb.MovePosition(transform.position + new Vector3(_currentSpeed.x, _currentSpeed.y, 0));
        }
        else
        {
            dash = _dashForce * _input;

            _rb.MovePosition(transform.position + new Vector3(dash.x, dash.y, 0));

            _dashTimer -= Time.fixedDeltaTime;

            if(_dashTimer <= 0)
            {
                _dashing = false;
                _dashCooldownTimer = _dashCooldown;
            }
        }

        // Facing flips with horizontal speed; zero keeps the last facing, which DogeMove reads to
        // pick the dash direction.
        if(_currentSpeed.x > 0)
            transform.localScale = new Vector3(1, 1, 1);
        else if(_currentSpeed.x < 0)
            transform.localScale = new Vector3(-1, 1, 1);

        float speed = 0f;
        
        // Animation speed follows motion times 10; the Idle state plays at 0.5 regardless.
        if(!_dashing)
            speed = _currentSpeed.magnitude * 10;
        else
            speed = dash.magnitude * 10;

        _bodyAnimator.SetFloat("magnitude", speed);

        if(_bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            speed = 0.5f;

        _bodyAnimator.speed = speed;
    }

    private void KnockBackMove()
    {
        if(!_knockedBack)
            return;

        _rb.MovePosition(transform.position + new Vector3(_knockBackForce.x, _knockBackForce.y));

        // Fixed decay of 0.05 per axis per step: a force of (0.5, 0) lasts 10 steps.
        _knockBackForce = Decellerate(_knockBackForce, 0.05f);

        if(_knockBackForce.magnitude == 0)
        {
            _knockedBack = false;

            // Runs once, guarded by _collarDone, and opens the menu, which pauses this script and
            // the enemies until it is closed.
            if(GameObject.FindGameObjectWithTag("Collar") != null)
            {
                if(!_gameManager._collarDone)
                {
                    _gameManager._collarDone = true;

                    _dogeCollar.SetActive(false);
                    // Spawns the collar below the player, offset by the body collider's height.
                    Instantiate(_dogeCollarPrefab, transform.position -  new Vector3(0, _dogeBody.GetComponent<BoxCollider2D>().size.y), Quaternion.identity);

                    _uIManager._menuOpen = true;
                    GameObject.FindGameObjectWithTag("Collar").GetComponent<CollarScene>()._collarScene.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Moves each component toward zero by decel and clamps at zero, so the sign never flips.
    /// </summary>
    private Vector2 Decellerate(Vector2 speed, float decel)
    {
        if(speed.x > 0)
        { //deccelerating from positive side
            speed.x -= decel; //decreasing speed
            if(speed.x < 0)
                speed.x = 0; //at 0 or less we stop
        }
        else if(speed.x < 0)
        { //deccelerating from negative side
            speed.x += decel; //decreasing speed
            if(speed.x > 0)
                speed.x = 0; //at 0 or more we stop
        }

        if(speed.y > 0)
        { //deccelerating from positive side
            speed.y -= decel; //decreasing speed
            if(speed.y < 0)
                speed.y = 0; //at 0 or less we stop
        }
        else if(speed.y < 0)
        { //deccelerating from negative side
            speed.y += decel; //decreasing speed
            if(speed.y > 0)
                speed.y = 0; //at 0 or more we stop
        }

        return speed;
    }

    public void BiteSound()
    {
        // The integer Random.Range excludes its upper bound, so 0 and 1 are equally likely.
        if(Random.Range(0, 2) == 0)
            _headAudioSource.PlayOneShot(Bite1);
        else
            _headAudioSource.PlayOneShot(Bite2);
    }
}
