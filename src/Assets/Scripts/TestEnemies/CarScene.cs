/*
 * Plays a cutscene scene with the UI menu flagged open. It loads the next scene either after
 * _videoPlayDuration seconds or on Space, E or left click, first recording a checkpoint in the
 * GameManager when configured.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CarScene : MonoBehaviour
{
    public int _switchSceneidx;
    public float _videoPlayDuration;
    private float _videoPlayTimer;

    [SerializeField]
    private bool _isCheckpoint;
    private GameManager _gameManager;

    public int _checkPointSceneIdx;
    public Vector2 _checkPointPos;

    private void Awake()
    {
        FindFirstObjectByType<UI_Manager>()._menuOpen = true;
        _videoPlayTimer = 0;
    }

    // Start is called before the first frame update
    void Start()
    {
        _gameManager = FindFirstObjectByType<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        _videoPlayTimer += Time.deltaTime;
        // A duration of 0 or less disables the timed advance and leaves only the input keys; a
        // duration of 5 loads the scene after five seconds.
        if (_videoPlayTimer >= _videoPlayDuration && _videoPlayDuration > 0)
        {
            LoadAScene();
        }
        else if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.E) || Input.GetMouseButtonDown(0))
        {
            LoadAScene();
        }
    }

    private void LoadAScene()
    {
        if (_isCheckpoint)
        {
            _gameManager.SetCheckpoint(_checkPointSceneIdx, _checkPointPos);
        }
        SceneManager.LoadScene(_switchSceneidx);
    }
}
