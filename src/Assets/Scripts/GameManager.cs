using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// Singleton kept across scene loads; static fields carry hp, stomach, spawn position and
/// checkpoint into the next scene.
/// </summary>
public class GameManager : MonoBehaviour
{
    public float _exp, _expToNextLevel, _expToNextLevelReduction;// an exp bar 
    public List<UpgradeBase> _upgrades;// keeps track of all the upgrades the player has
    private List<GameObject> _attackUpgrades = new List<GameObject>(), _defenseUpgrades = new List<GameObject>(), _utilityUpgrades = new List<GameObject>();// stores the 3 types of upgrade gameobjects for randomizing upgrade selections
    public List<GameObject> _upgradeSelection = new List<GameObject>();// store instantiated upgrade gameobject during selection

    public static GameManager _instance;// singleton

    public UpgradeBase[] _allUpgrades;// serialized list of all upgrades that can be offered

    [SerializeField]
    private UI_Manager _uIManager;// UIManager

    private Doge _player;

    /// <summary>
    /// Written every frame by Update and read back by the next scene's Awake.
    /// </summary>
    private static float _pHpBackUp;

    private static float _pstomachBackUp;

    public static Vector2 _startPos = new Vector2(0,0);

    public float _addEnemyDrops;

    public static int _checkPointSceneIdx;
    public static Vector2 _checkPointPos;

    public bool _collarDone;

    private void Awake()
    {
        // A copy from a newly loaded scene points the existing instance at the new player and
        // reapplies upgrades before the copy is destroyed below.
        if (_instance != null)
        {
            _instance._player = FindFirstObjectByType<Doge>();
            _instance.CheckUpgrades();
        }

        _player = FindFirstObjectByType<Doge>();
        // Restores stats saved in the previous scene; the first instance overwrites them with base
        // values below.
        _player._hp = _pHpBackUp;
        _player._stomach = _pstomachBackUp;

        // A zero start position means none is set, so (0,0) cannot be used as a real spawn point.
        if (_startPos.magnitude != 0)
        {
            _player.transform.position = _startPos;
            // The camera is clamped to x within ±64 and y within ±36 and keeps its z.
            Camera.main.transform.position = new Vector3(Mathf.Clamp(_startPos.x, -64, 64), Mathf.Clamp(_startPos.y, -36, 36), Camera.main.transform.position.z);
        }

        // let the gameManager gameobject persist across screens
        DontDestroyOnLoad(gameObject);

        if (_instance == null)
        {//initialize gameManager as a singleton
            _instance = this;
            _expToNextLevelReduction = 0;
            // E.g. 2 upgrades and no reduction: 1 + 2 × (2 − 0 + 1) = 7 exp. The reduction is
            // capped at the upgrade count, so at least 3 exp is always needed.
            _expToNextLevel = 1.0f + 2.0f * (_upgrades.Count - Mathf.Min(_expToNextLevelReduction, _upgrades.Count) + 1);// gives the amount of exp required to level up
            _collarDone = false;

            _player._hp = _player._baseHp;
            _player._stomach = _player._baseStomach;

            //divides gameobjects attached onto the singleton into 3 catgories to randomize when leveling up
            foreach (UpgradeBase upgrade in _allUpgrades)
            {
                if (upgrade._category == UpgradeCategory.ATTACK)
                {
                    _attackUpgrades.Add(upgrade.gameObject);
                }
                else if (upgrade._category == UpgradeCategory.DEFENSE)
                {
                    _defenseUpgrades.Add(upgrade.gameObject);
                }
                else if (upgrade._category == UpgradeCategory.UTILITY)
                {
                    _utilityUpgrades.Add(upgrade.gameObject);
                }
                // Runs once per upgrade entry; each call rebuilds the same result from _upgrades.
                _instance.CheckUpgrades();
            }
        }
        // Copies reach this only after applying their player state above.
        if (_instance != this)
        {// if a previous instance of gameManages exists, destroy the new copy to maintain only 1 gameManager at any point
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The player is looked up again each frame because each scene load brings a new Doge.
        _player = FindFirstObjectByType<Doge>();
        _pHpBackUp = _player._hp;
        _pstomachBackUp = _player._stomach;
        _expToNextLevel = 1.0f + 2.0f * (_upgrades.Count - Mathf.Min(_expToNextLevelReduction, _upgrades.Count) + 1);

        // At most one level-up per frame and none while a menu is open; surplus stays, e.g. 10 exp
        // against 7 leaves 3.
        if (_exp >= _expToNextLevel && !_uIManager._menuOpen)
        {
            _exp -= _expToNextLevel;
            _uIManager._menuOpen = true;
            _uIManager._levelUpNotification.SetActive(true);
            RandomUpgradeSelection();
        }
    }

    public void SetStartPos(Vector2 newStartPos)
    {
        _startPos = newStartPos;
    }

    /// <summary>
    /// An empty category is skipped, so the selection can hold fewer than 3 entries; buttons 0 to 2
    /// must exist.
    /// </summary>
    private void RandomUpgradeSelection()
    {//picks 3 random upgrades, 1 from each category
        _upgradeSelection.Clear();
        if (_attackUpgrades.Count > 0)
        {
            _upgradeSelection.Add(Instantiate(_attackUpgrades[Random.Range(0, _attackUpgrades.Count)], _uIManager._levelUpButtons[0].transform));
        }

        if (_defenseUpgrades.Count > 0)
        {
            _upgradeSelection.Add(Instantiate(_defenseUpgrades[Random.Range(0, _defenseUpgrades.Count)], _uIManager._levelUpButtons[1].transform));
        }

        if (_utilityUpgrades.Count > 0)
        {
            _upgradeSelection.Add(Instantiate(_utilityUpgrades[Random.Range(0, _utilityUpgrades.Count)], _uIManager._levelUpButtons[2].transform));
        }
    }

    public void CheckUpgrades()
    {//sets player specifications based on the upgrades that are equipped
        // Stats are rebuilt from base values, so repeated calls never stack bonuses.
        _player._maxHp = _player._baseHp;
        _player._attackPower = _player._baseAttackPower;
        _player._maxStomach = _player._baseStomach;

        _expToNextLevelReduction = 0;
        _player._barkDamage = 0;
        _addEnemyDrops = 0;

        foreach (UpgradeBase upgrade in _upgrades)
        {
            if (upgrade._upgradeCodeName == "Attack+")
            {
                // The invariant culture reads "0.5" the same under any locale; text that cannot be
                // parsed throws FormatException. Unknown code names are ignored.
                _player._attackPower += float.Parse(upgrade._data[0], CultureInfo.InvariantCulture);
            }
            else if (upgrade._upgradeCodeName == "Stomach+")
            {
                _player._maxStomach += float.Parse(upgrade._data[0], CultureInfo.InvariantCulture);
            }
            else if (upgrade._upgradeCodeName == "Exp+")
            {
                _expToNextLevelReduction += float.Parse(upgrade._data[0], CultureInfo.InvariantCulture);
            }
            else if (upgrade._upgradeCodeName == "Health+")
            {
                _player._maxHp += float.Parse(upgrade._data[0], CultureInfo.InvariantCulture);
            }
            else if (upgrade._upgradeCodeName == "Bark")
            {
                _player._barkDamage += float.Parse(upgrade._data[0], CultureInfo.InvariantCulture);
            }
            else if (upgrade._upgradeCodeName == "Drops")
            {
                _addEnemyDrops += float.Parse(upgrade._data[0], CultureInfo.InvariantCulture);
            }
        }
    }

    /// <summary>
    /// Static fields, so the checkpoint survives scene loads.
    /// </summary>
    public void SetCheckpoint(int checkPointScene,Vector2 checkPointPos)
    {
        _checkPointSceneIdx = checkPointScene;
        _checkPointPos = checkPointPos;
    }

    public void CheckDeath()
    {//if the player has no hp left, it dies, if there is upgrades, it will give the player a chance to keep 1 upgrade, otherwise it will just respawn silently
        if (_player._hp <= 0)
        {
            // Hp, stomach and exp are reset before either path runs.
            _player._hp = _player._baseHp;
            _player._stomach = _player._baseStomach;
            _exp = 0;
            if (_upgrades.Count > 0)
            {
                _uIManager._menuOpen = true; 
                _uIManager._upgradeKeep.SetActive(true);
                _uIManager._upgradeKeep.GetComponent<UpgradeKeep>().RefreshUpgradeSlots();
                _uIManager._ui.GetComponent<Animator>().SetBool("visible",false);
            }
            else
            {
                Respawn();
            }
        }
    }

    public void Respawn()
    {
        _uIManager._ui.GetComponent<Animator>().SetBool("visible", true);
        // The respawn position goes through _startPos for the next Awake, so a checkpoint at (0,0)
        // is not applied.
        _startPos = GameManager._checkPointPos;
        _uIManager._menuOpen = false;
        _uIManager._upgradeKeep.SetActive(false);
        // Loads scene 0 if no checkpoint was ever set.
        SceneManager.LoadScene(GameManager._checkPointSceneIdx);
    }

}
