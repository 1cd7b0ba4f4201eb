using UnityEngine;

public class Car : BaseItem
{
    /// <summary>
    /// Loaded by ItemPicker on interaction; Car has no other behaviour of its own.
    /// </summary>
    public int _loadSceneidx;// scene loaded when the player interacts with the car
}
