using UnityEngine;

public class LevelUP : MonoBehaviour
{
    [SerializeField]
    private GameObject _levelMenu;

    [SerializeField]
    private float _buffertime;
    private float _buffertimer;

    void Awake()
    {
        _buffertimer = _buffertime;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Input is ignored for _buffertime seconds after Awake; Awake runs once, so reactivating
        // the object brings no new buffer.
        _buffertimer -= Time.deltaTime;
        if (_buffertimer <= 0)
        {
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.E))
            {
                _levelMenu.SetActive(true);
                gameObject.SetActive(false);
            }
        }
    }
}
