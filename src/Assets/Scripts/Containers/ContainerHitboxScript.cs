using UnityEngine;

public class ContainerHitboxScript : MonoBehaviour
{
    public bool _triggered;

    private void Awake()
    {
        _triggered = false;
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
    {//gets triggered when the player attacks the hitbox
        // Once set, nothing in this class clears it; Container only reads it.
        if (collision.CompareTag("PAttack"))
        {
            _triggered = true;
        }
    }
}
