using UnityEngine;

public class Pattack : MonoBehaviour
{
    [SerializeField]
    public float _attackMult = 1;

    [SerializeField]
    public float _attackDamage = 1;

    private Doge _player;

    private void Awake()
    {
        _player = FindFirstObjectByType<Doge>();
        _attackDamage = _attackMult * _player._attackPower;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Recomputed every frame so changes to _attackPower apply. E.g. mult 1.5 with power 2
        // gives 3.
        _attackDamage = _attackMult * _player._attackPower;
    }
}
