using UnityEngine;

public class ObjectRender : MonoBehaviour
{
    private Doge _player;
    private SpriteRenderer _spriteRenderer;

    [SerializeField]
    private BoxCollider2D _collider;

    //checks whether the player is lower than the top edge of the object this script is attached to
    //if so, it sets the sorting order higher so the player will render behind the object, otherwise it sets the sorting order lower to make it render infront of the player
    //aka gives the top-down 3D effect
    void Awake()
    {
        _player = FindFirstObjectByType<Doge>();
        if (_collider == null)
        {
            _collider = GetComponent<BoxCollider2D>();
        }
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Compares the top of the player's body box (unscaled half height) with the top of this
        // collider in world units, e.g. y 0, size 2, offset 0.5, scale 1 gives 1.5.
        if (_player.transform.position.y + _player._dogeBody.GetComponent<BoxCollider2D>().size.y / 2 > transform.position.y + _collider.size.y / 2 * transform.localScale.y + _collider.offset.y * transform.localScale.y)
        {
            _spriteRenderer.sortingOrder = 4;
        }
        else
        {
            _spriteRenderer.sortingOrder = 0;
        }
    }
}
