using UnityEngine;

public class KeepSlot : MonoBehaviour
{
    private UI_Manager _uIManager;
    private GameManager _gameManager;
    private UpgradeBase _child;
    public int _keepSlotID;

    private void Awake()
    {
        _child = null;
        _uIManager = FindFirstObjectByType<UI_Manager>();
        _gameManager = FindFirstObjectByType<GameManager>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Rebuilt every frame, destroying the old copy and spawning a fresh one, so the slot
        // follows changes to the keep list.
        if (_child != null)
        {
            Destroy(_child.gameObject);
        }

        //spawns an upgrades in this slot if one can be found
        if (_uIManager._upgradeKeep.GetComponent<UpgradeKeep>().keep.Count > _keepSlotID)
        {
            _child = Instantiate(_uIManager._upgradeKeep.GetComponent<UpgradeKeep>().keep[_keepSlotID], transform);
            _child.transform.localScale = new Vector3(0.5f, 0.5f);
        }
    }

    public void SetText(int keepslotID)
    {//-1 for empty text
        // A negative value clears the text and sets the selection to −1.
        if (keepslotID < 0)
        {
            _uIManager._radioText.text = "";
            _uIManager.currentKeepSlotID = -1;
        }
        else//assign current text on this upgrade slot
        {
            // Any non-negative argument is replaced by this slot's own ID; the argument only
            // signals empty or not.
            keepslotID = _keepSlotID;
            // A slot beyond the list length leaves the text and selection unchanged.
            if (keepslotID < _uIManager._upgradeKeep.GetComponent<UpgradeKeep>().keep.Count)
            {
                _uIManager._radioText.text = _uIManager._upgradeKeep.GetComponent<UpgradeKeep>().keep[keepslotID]._name + "\n" + _uIManager._upgradeKeep.GetComponent<UpgradeKeep>().keep[keepslotID]._description;
                _uIManager.currentKeepSlotID = keepslotID;
            }
        }
    }
}
