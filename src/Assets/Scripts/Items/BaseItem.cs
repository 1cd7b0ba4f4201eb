using UnityEngine;

/// <summary>
/// Base for interactable items; shows one interact indicator while the player overlaps the item.
/// </summary>
public class BaseItem : MonoBehaviour
{
    [SerializeField]
    protected GameObject _interactPrefab;

    public GameObject _activeInteract;

    public bool _consumable = true;
    public bool _interactable = true;

    private void Awake()
    {
        _activeInteract = null;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {//creates a [ / ] indicator when a player is overlapping the item hitbox
        if (collision.gameObject.CompareTag("Player"))
        {
            tryShowActiveInteract();
        }
    }

    protected void tryShowActiveInteract()
    {//creates an interact indicator
        if (_activeInteract == null)
        {
            // Parented to the item so it moves and is destroyed with it.
            _activeInteract = Instantiate(_interactPrefab, transform);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {//if player leaves the hitbox, destroy the [ / ] indicator
        if (collision.gameObject.CompareTag("Player") && _activeInteract != null)
        {
            // Unity's null check passes once the object is destroyed, so re-entering creates a new
            // indicator.
            Destroy(_activeInteract);
        }
    }
}
