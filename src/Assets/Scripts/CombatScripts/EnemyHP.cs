/*
 * Tracks one enemy's health. A player attack trigger subtracts damage, hands a knockback vector to
 * the enemy's BasePathFind, then checks for death. On death it spawns random and guaranteed drops,
 * adds the pathfinder's experience reward to the GameManager, and destroys either the configured
 * object or itself.
 */
using UnityEngine;

public class EnemyHP : MonoBehaviour
{
    [SerializeField]
    public float _enemyHP = 5.0f;

    [SerializeField]
    private float _decelleration = 0.1f;

    [SerializeField]
    private float _knockbackForce = 1.0f;

    [SerializeField]
    private float _dropAmount = 1;

    private Rigidbody2D _rb;

    private Vector2 _knockback;

    [SerializeField]
    private BasePathFind _enemyMovement;

    [SerializeField]
    private GameObject _destroy;

    [SerializeField]
    private GameObject _drop;

    [SerializeField]
    private float _dropPercentage;

    private GameManager _gameManager;
    private Doge _player;

    void Awake()
    {
        _player = FindFirstObjectByType<Doge>();
        _gameManager = FindFirstObjectByType<GameManager>();
        _knockback = new Vector2();
        _rb = GetComponent<Rigidbody2D>();
        // Falls back to a BasePathFind on the same object when none is assigned in the Inspector;
        // both the knockback and the experience reward are read through it.
        if (_enemyMovement == null)
        {
            _enemyMovement = GetComponent<BasePathFind>();
        }
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("PAttack"))//taking damage
        {
            // Disabling the attack's collider stops that attack object from raising this trigger
            // again.
            collision.gameObject.GetComponent<Collider2D>().enabled = false;
            // Damage is the attack multiplier times the player's attack power, e.g. 1.5 * 2 = 3
            // takes 5 HP down to 2.
            _enemyHP -= collision.gameObject.GetComponent<Pattack>()._attackMult * _player._attackPower;
            _knockback = (transform.position - collision.transform.position).normalized * _knockbackForce;
            _enemyMovement._knockback = _knockback;
            _enemyMovement._decelleration = _decelleration;
            _enemyMovement._knockedBack = true;

            CheckDeath();
        }
    }

    void FixedUpdate()
    {
    }

    public void CheckDeath()
    {
        if (_enemyHP <= 0)
        {//death
            float posVar = 1.5f;
            for (int i = 0; i < _dropAmount; i++)
            {
                // Integer Range(1, 101) yields 1 to 100, so each roll succeeds _dropPercentage
                // percent of the time (30 means 30%); a float _dropAmount of 1.5 still gives two
                // rolls.
                if (Random.Range(1, 101) <= _dropPercentage)
                {
                    Instantiate(_drop, transform.position + new Vector3(Random.Range(-posVar,posVar),Random.Range(-posVar,posVar)), Quaternion.identity);
                }
            }

            for (int i = 0; i < _gameManager._addEnemyDrops; i++)
            {
                Instantiate(_drop, transform.position + new Vector3(Random.Range(-posVar, posVar), Random.Range(-posVar, posVar)), Quaternion.identity);
            }

            _gameManager._exp += _enemyMovement._expReward;
            if (_destroy == null)
            {
                Destroy(this.gameObject);
            }
            else
            {
                Destroy(_destroy);
            }
        }
    }
}
