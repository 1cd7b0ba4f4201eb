using UnityEngine;

public class ContainerInsideHitbox : MonoBehaviour
{
    public bool _triggered;
    public bool _unTriggered;

    /// <summary>
    /// The flags are mutually exclusive, and Container clears each after acting on it, so they work
    /// as one-shot enter and exit events.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            _triggered = true;
            _unTriggered = false;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            _triggered = false;
            _unTriggered = true;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
