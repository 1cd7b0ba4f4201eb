using UnityEngine;
using UnityEngine.Audio;

public class AudioSlider : MonoBehaviour
{
    [SerializeField]
    private AudioMixer _mixer;

    [SerializeField]
    private string _name;

    public void SetVolume(float sliderValue)
    {
        // Converts the linear slider to decibels: 1 gives 0 dB, 0.5 about −6 dB. Log10(0) is
        // negative infinity, so 0 is replaced with −80.
        _mixer.SetFloat(_name, Mathf.Log10(sliderValue) * 20);
        if (sliderValue == 0)
        {
            _mixer.SetFloat(_name, -80);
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
