/*
 * Shows one upgrade from GameManager's list in the keep screen's grid and reports hover to
 * UI_Manager. Start places a half-scale copy of upgrade _upgradeNo when that index exists. Update
 * removes or restores the copy when UpgradeKeep flips _chosen.
 */
using UnityEngine;

public class UpgradeSlot : MonoBehaviour
{
    public int _upgradeNo;
    public UI_Manager _uIManager;
    public GameManager _gameManager;
    public bool _chosen;
    bool _last;
    UpgradeBase _shownUpgrade;

    private void Awake()
    {
        _uIManager = FindFirstObjectByType<UI_Manager>();
        _gameManager = FindFirstObjectByType<GameManager>();
        _last = false;
    }

    private void Start()
    {
        if(_upgradeNo < _gameManager._upgrades.Count)
        {
            _shownUpgrade = Instantiate(_gameManager._upgrades[_upgradeNo], transform.position, Quaternion.identity, transform);
            _shownUpgrade.transform.localScale = new Vector3(0.5f, 0.5f);
        }
    }
    private void Update()
    {
        // Compares with last frame's value, so the copy is destroyed or recreated once per change
        // rather than every frame.
        if (_chosen != _last)
        {
            if (_chosen)
            {
                Destroy(_shownUpgrade.gameObject);
            }
            else
            {
                _shownUpgrade = Instantiate(_gameManager._upgrades[_upgradeNo], transform.position, Quaternion.identity, transform);
                _shownUpgrade.transform.localScale = new Vector3(0.5f, 0.5f);
            }
        }
        _last = _chosen;
    }

    /// <summary>
    /// A negative argument clears the text and the hover id. Any other value is replaced by this
    /// slot's own number, and a slot past the upgrade count leaves the id as it was.
    /// </summary>
    public void SetText(int upgradeNo)
    {
        if (upgradeNo < 0)
        {
            _uIManager._radioText.text = "";
            _uIManager.currentUpgradeSlotID = -1;
        }
        else
        {
            upgradeNo = _upgradeNo;
            if (upgradeNo < _gameManager._upgrades.Count)
            {
                _uIManager._radioText.text = _gameManager._upgrades[upgradeNo]._name + "\n" + _gameManager._upgrades[upgradeNo]._description;
                _uIManager.currentUpgradeSlotID = upgradeNo;
            }
        }
    }
}
