/*
 * Follows the player and eases the orthographic zoom toward _targetZoom. Update changes
 * orthographicSize by _zoomSpeed per frame and snaps to the target when the next step would reach
 * or pass it. FixedUpdate moves toward the player, pulls back to at most _maxLag away, then clamps
 * the position into fixed world bounds.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    private Vector3 _playerPos;

    [SerializeField]
    private float _cameraSpeed;

    [SerializeField]
    private float _maxLag;

    private Vector3 _movement;

    [SerializeField]
    private int _startZoom;

    public float _targetZoom;

    [SerializeField]
    private float _zoomSpeed;

    private void Awake()
    {
        // These assignments replace whatever was serialized for the four fields; only a nonzero
        // _startZoom changes the target zoom.
        _maxLag = 5;
        _cameraSpeed = 0.3f;
        _targetZoom = 7;
        _zoomSpeed = 0.03f;

        if(_startZoom != 0)
        {
            _targetZoom = _startZoom;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(_targetZoom != gameObject.GetComponent<Camera>().orthographicSize)
        {
            int i = 1;

            if(_targetZoom < gameObject.GetComponent<Camera>().orthographicSize)
            {
                i = -1;
                // Example: size 7.02, target 7 and speed 0.03 give 6.99, which is at or below 7,
                // so the size snaps to 7.
                if(gameObject.GetComponent<Camera>().orthographicSize + _zoomSpeed * i <= _targetZoom)
                {
                    gameObject.GetComponent<Camera>().orthographicSize = _targetZoom;
                    return;
                }
            }
            else
            {
                if(gameObject.GetComponent<Camera>().orthographicSize + _zoomSpeed * i >= _targetZoom)
                {
                    gameObject.GetComponent<Camera>().orthographicSize = _targetZoom;
                    return;
                }
            }

            gameObject.GetComponent<Camera>().orthographicSize += _zoomSpeed * i; 
        }
    }

    private void FixedUpdate()
    {
        // Looks up the player object on every physics step.
        _playerPos = FindFirstObjectByType<Doge>().gameObject.transform.position;
        // Adding the camera's z cancels the depth difference, so with the player at z 0 the vector
        // lies in the plane and the camera keeps its depth.
        _movement = _playerPos - transform.position + new Vector3(0, 0, transform.position.z);

        Vector3 move = _movement;

        // Offsets under 1 unit are used as they are, so steps shrink near the player: at 0.5 away
        // with speed 0.3, the step is 0.15.
        if(_movement.magnitude >= 1)
            move = _movement.normalized;

        // The step is skipped if it would overshoot the player.
        if(_movement.magnitude >= (move * _cameraSpeed).magnitude)
            transform.position += move * _cameraSpeed;

        _movement = _playerPos - transform.position + new Vector3(0, 0, transform.position.z);

        // Hard leash: the camera is placed exactly _maxLag from the player along its current
        // bearing.
        if(_movement.magnitude > _maxLag)
        {
            Vector3 _frontMove = transform.position - _playerPos  - new Vector3(0, 0, transform.position.z);
            transform.position = _playerPos + _frontMove / _frontMove.magnitude * _maxLag + new Vector3(0, 0, transform.position.z);
        }

        transform.position = new Vector3(Mathf.Clamp(transform.position.x, -64f, 64f), Mathf.Clamp(transform.position.y, -36f, 36f), transform.position.z);
    }
}
