using UnityEngine;

/// <summary>
/// The hitbox stays disabled until ActivateHitbox. Die disables it and deactivates the whole
/// object.
/// </summary>
public class Bite : MonoBehaviour
{
    public Collider2D _hitbox;

    private void Awake()
    {
        _hitbox.enabled = false;
    }

    public void Die()
    {
        _hitbox.enabled = false;
        gameObject.SetActive(false);
    }

    public void ActivateHitbox()
    {
        _hitbox.enabled = true;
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
