using UnityEngine;

public class Step : MonoBehaviour
{
    private AudioSource _audioSource;

    public Doge _player;
    public float _hungerDecreasePerStep;

    [SerializeField]
    private AudioClip _step;

    private void Awake()
    {
        _audioSource = GetComponent<AudioSource>();

        _player = FindFirstObjectByType<Doge>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void DecreaseHunger()
    {
        // No lower bound is applied here, so the stomach can drop below zero.
        _player._stomach -= _hungerDecreasePerStep;
    }

    public void SeppFather()
    {
        // PlayOneShot lets repeated steps overlap on this source instead of cutting each other
        // off.
        _audioSource.PlayOneShot(_step);
    }
}
