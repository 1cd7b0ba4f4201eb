using UnityEngine;

public class JohnKoralls : BaseItem
{

    /// <summary>
    /// Added to hp and stomach by ItemPicker, each capped at the player's maximum.
    /// </summary>
    public float _damageHeal = 1;
    public float _stomachHeal = 10;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
