using UnityEngine;

public class Menu2Script : MonoBehaviour
{
    private Vector3 _origin;

    public void SlidIn()
    {//called by animator to set origin position of every button so that they dont accidently become offset
        _origin = transform.position;
    }

    public void SlidOut()
    {//called by animator to set every button back to the origin position and reset the position of this menu (which makes all of them progressivley offset after 1 animation)
        gameObject.SetActive(false);
        // Restores the position captured by the last SlidIn, or zero if SlidIn never ran.
        transform.position = _origin;
    }
}
