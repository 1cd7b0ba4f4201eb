using UnityEngine;
using UnityEngine.SceneManagement;

public class ItemPicker : MonoBehaviour
{
    [SerializeField]
    private Doge _doge;

    /// <summary>
    /// Key-down is only reliable in Update, while trigger callbacks run on physics steps, so the
    /// press is latched here and consumed in OnTriggerStay2D.
    /// </summary>
    private bool _ePressed;
    private UI_Manager _uIManager;

    void Awake()
    {
        _ePressed = false;
        _uIManager = FindFirstObjectByType<UI_Manager>();
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // A press only counts while standing on an interactable.
        if (Input.GetKeyDown(KeyCode.E) && _onInteractable)
        {
            _ePressed = true;
        }
    }

    private bool _onInteractable;
    private void OnTriggerExit2D(Collider2D collision)
    {//cannot trigger if not on hitbox
        if (!collision.CompareTag("Item") && !collision.CompareTag("InteractableProp"))
        {
            return;
        }
        _onInteractable = false;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {//e key is bounded to this and only does something if they are on the hitbox of the item
        if (_uIManager._menuOpen)//cannot trigger on menu
        {
            // Clearing this also stops new presses from being latched while a menu is open.
            _onInteractable = false;
            return;
        }

        if (!collision.CompareTag("Item") && !collision.CompareTag("InteractableProp"))
        {
            return;
        }

        _onInteractable = true;
        if (_ePressed)//check for key press
        {
            // Objects tagged Item or InteractableProp are expected to carry a BaseItem component.
            ItemEffect(collision.GetComponent<BaseItem>());
        }
    }

    private void ItemEffect(BaseItem item)
    {
        // Cleared first so one press gives one effect.
        _ePressed = false;
        if (item is JohnKoralls) //its a john koralls, update stomach and damage values
        {
            _doge._stomach += (item as JohnKoralls)._stomachHeal;
            // Capped at the maximum, e.g. stomach 95 + 10 heal with max 100 gives 100.
            _doge._stomach = Mathf.Min(_doge._stomach, _doge._maxStomach);
            _doge._hp += (item as JohnKoralls)._damageHeal;
            _doge._hp = Mathf.Min(_doge._hp, _doge._maxHp);
        }
        else if (item is Radio)
        {//it is a radio, start the radio text warping
            // Opening the menu blocks further interaction during dialogue.
            _uIManager._menuOpen = true;
            
            Destroy(item._activeInteract);
            _uIManager._dialogue = true;
            foreach (var text in (item as Radio)._text)
            {
                _uIManager._dialogueText.Add(text);
            }
            foreach (var voice in (item as Radio)._voicelines)
            {
                _uIManager._voiceText.Add(voice);
            }
            _uIManager._radioSource = (item as Radio)._voices;
            // Needs at least one voice line, since index 0 is played.
            _uIManager._radioSource.clip = _uIManager._voiceText[0];
            _uIManager._radioSource.Play();
            //animation for talking on the radio setting
            item.gameObject.GetComponent<Animator>().SetBool("talking",true);
        }
        else if (item is Car)
        {
            SceneManager.LoadScene((item as Car)._loadSceneidx);
            //sceneload
        }
        // Runs for every item type, so any item marked consumable is destroyed after its effect.
        if (item._consumable)//if the item is consumable, delete it
        {
            Destroy(item.gameObject);
        }
    }
}
