/*
 * Drives a container prop each frame by polling its hitbox components. Attacked door hitboxes
 * start their door open animations. The inside hitbox's enter and exit flags swap between the
 * outside and inside views, toggle the main light and the attached object, and set the camera's
 * target zoom. The inside flags are cleared after handling, so each entry or exit is acted on
 * once.
 */
using UnityEngine;

public class Container : MonoBehaviour
{
    [SerializeField]
    private GameObject _outside;

    [SerializeField]
    private GameObject _backOpen;

    [SerializeField]
    private GameObject _attachedObj;

    [SerializeField]
    private GameObject _ogOutside;

    [SerializeField]
    private GameObject _secondDoor;

    [SerializeField]
    private GameObject _secondHitbox;

    [SerializeField]
    private GameObject _hitbox;

    [SerializeField]
    private GameObject _insideHitbox;

    [SerializeField]
    private bool _isFirstContainer;

    [SerializeField]
    private float _outsideZoom;

    [SerializeField]
    private float _insideZoom;

    private GameObject _light;

    private void Awake()
    {
        _light = GameObject.FindGameObjectWithTag("MainLight");
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The door hitbox's flag is never reset here, so after the first hit this block runs every
        // frame and reapplies the same state.
        if (_hitbox.GetComponent<ContainerHitboxScript>()._triggered)
        {//door was attacked, open it
            _hitbox.SetActive(false);
            _ogOutside.GetComponent<Animator>().SetBool("open", true);
        }

        if (_secondHitbox != null && _secondHitbox.GetComponent<ContainerHitboxScript>()._triggered)
        {
            _secondHitbox.SetActive(false);
            _secondDoor.GetComponent<Animator>().SetBool("open", true);
        }

        if (_insideHitbox.GetComponent<ContainerInsideHitbox>()._triggered)
        {//player entered the container, hide the outside and zoom in
            if (_attachedObj != null)
            {
                _attachedObj.SetActive(false);
            }
            // The flag is cleared before the early returns below, so the entry is handled only
            // once even when the zoom is skipped.
            _insideHitbox.GetComponent<ContainerInsideHitbox>()._triggered = false;
            _light.SetActive(false);
            _outside.SetActive(false);

            // For the first container, while the player is no more than 2 units right of its
            // origin, the camera zoom and the back view swap are skipped.
            if (_isFirstContainer && FindFirstObjectByType<Doge>().transform.position.x <= transform.position.x + 2)
            {
                return;
            }

            Camera.main.GetComponent<CameraMovement>()._targetZoom = _insideZoom;
            if (_backOpen == null)
            {
                return;
            }
            _ogOutside.SetActive(false);
            _backOpen.SetActive(true);
        }

        if (_insideHitbox.GetComponent<ContainerInsideHitbox>()._unTriggered)
        {//player left the container, show the outside and zoom out
            // This return comes before _unTriggered is cleared, so the exit stays pending and is
            // retried each frame until the player moves past that line.
            if (_isFirstContainer && FindFirstObjectByType<Doge>().transform.position.x <= transform.position.x + 2)
            {
                return;
            }

            if (_attachedObj != null)
            {
                _attachedObj.SetActive(true);
            }
            else
            {
                _light.SetActive(true);
            }
            _insideHitbox.GetComponent<ContainerInsideHitbox>()._unTriggered = false;
            Camera.main.GetComponent<CameraMovement>()._targetZoom = _outsideZoom;
            _outside.SetActive(true);
        }
    }
}
