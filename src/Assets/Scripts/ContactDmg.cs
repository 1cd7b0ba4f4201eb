/*
 * On a physical collision with the Player-tagged object, damages the player, pushes it away from
 * this collider's centre, restarts its invulnerability timer, then asks GameManager to check for
 * death. Contacts are ignored while the player's _iFrames is above zero.
 */
using UnityEngine;

public class ContactDmg : MonoBehaviour
{
    private Doge _player;

    [SerializeField]
    private int _dmg;

    [SerializeField]
    private float _knockbackMult;

    [SerializeField]
    private float _knockbackDeceleration;

    [SerializeField]
    private GameManager _gameManager;

    [SerializeField]
    private UI_Manager _uIManager;

    BoxCollider2D _collider;

    private void Awake()
    {
        _collider = GetComponent<BoxCollider2D>();

        _uIManager = FindFirstObjectByType<UI_Manager>();
        _gameManager = FindFirstObjectByType<GameManager>();
        _player = FindFirstObjectByType<Doge>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
            if(_player._iFrames > 0)
                return;

            _player._knockedBack = true;
            // Direction runs from the collider centre (offset y included) to the player, scaled by
            // _knockbackMult; the player's KnockBackMove then decays it.
            _player._knockBackForce = ((_player.transform.position - (transform.position + new Vector3(0, _collider.offset.y))).normalized * _knockbackMult);

            _player._hp -= _dmg;
            _player._iFrames = _player._iFramesPerHit;

            _gameManager.CheckDeath();
        }
    }
}
