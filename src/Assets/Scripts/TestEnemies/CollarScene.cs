/*
 * Hides a collar overlay once it has been active for _maxTimer seconds, then waits _bufferTime
 * more seconds before clearing the UI manager's menu flag.
 */
using UnityEngine;

public class CollarScene : MonoBehaviour
{
    private UI_Manager _uIManager;

    public GameObject _collarScene;

    private float _timer;

    [SerializeField]
    private float _maxTimer;

    [SerializeField]
    private float _bufferTime;
    private float _buffertimer;

    private void Awake()
    {
        _uIManager = FindFirstObjectByType<UI_Manager>();
        _timer = _maxTimer;
        _buffertimer = 0;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (_collarScene.activeSelf)
        {
            _timer -= Time.deltaTime;
            if (_timer <= 0)
            {
                // Resetting the timer here readies it for the next time the overlay is shown.
                _timer = _maxTimer;
                _collarScene.SetActive(false);
                _buffertimer = _bufferTime;
            }
        }
        else
        {
            // With _bufferTime at 0 this branch never runs, and the menu flag is left unchanged.
            if (_buffertimer > 0)
            {
                _buffertimer -= Time.deltaTime;
                if (_buffertimer <= 0)
                {
                    _uIManager._menuOpen = false;
                }
            }
        }
    }
}
