using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenChange : MonoBehaviour
{
    private GameManager _gameManager;
    [SerializeField]
    private Vector2 _targetPos;
    [SerializeField]
    private int _targetSceneidx;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player"))
        {
            return;
        }
        // Stored statically so the next scene's GameManager Awake moves the player there; (0,0) is
        // ignored.
        _gameManager.SetStartPos(_targetPos);
        SceneManager.LoadScene(_targetSceneidx);
    }

    // Start is called before the first frame update
    void Start()
    {
        _gameManager = FindFirstObjectByType<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
