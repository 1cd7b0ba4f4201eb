using UnityEngine;

public class Radio : BaseItem
{
    /// <summary>
    /// Appended to the UI dialogue queues by ItemPicker when the radio is used.
    /// </summary>
    public string[] _text;
    public AudioClip[] _voicelines;
    public AudioSource _voices;
    public float _textSpeed;

    private UI_Manager _uIManager;

    [SerializeField]
    private LayerMask _pLayerMask;

    private void Awake()
    {
        _uIManager = FindFirstObjectByType<UI_Manager>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {//stops the talking animation once the menu is closed
        // ItemPicker sets talking in the same step that opens the menu, so this reset waits until
        // the menu closes.
        if (!_uIManager._menuOpen)
        {
            GetComponent<Animator>().SetBool("talking", false);
        }
    }
}
