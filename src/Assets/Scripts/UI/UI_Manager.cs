/*
 * Runs the HUD and menus that persist across scenes. It scales the hunger, health and experience
 * bars from Doge and GameManager values, rebuilds the heart icons, plays radio dialogue line by
 * line and drives the pause menu and its sub-menus through Animator triggers. One instance
 * survives scene loads through DontDestroyOnLoad and the static _instance. A later copy first
 * writes its scene's state onto that instance in Awake, then destroys itself. Each frame Update
 * hides the radio text and speech bubble, then Dialogue, LevelUpMenu and UpgradeKeepMenu switch
 * them back on, so they show only while one of those asks for them.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Globalization;

public class UI_Manager : MonoBehaviour
{
    /// <summary>
    /// Escape opens the menu when this is false and calls CloseMenu when it is true.
    /// </summary>
    public bool _menuOpen;
    /// <summary>
    /// The single kept instance; a later copy's Awake forwards its scene state here before
    /// destroying itself.
    /// </summary>
    public static UI_Manager _instance;
    [SerializeField] GameObject _dodgeHealth;
    [SerializeField] GameObject _dodgeHealthPrefab;
    [SerializeField] GameObject _menu;
    /// <summary>
    /// Sub-menus indexed by OpenMenu's menuID; each needs an Animator with a SlideIn state and an
    /// out trigger.
    /// </summary>
    [SerializeField] GameObject[] _menus;
    Animator _menuAnimator;
    public Vector3 _menuInitiatePos;
    [SerializeField] private GameManager _gameManager;

    [SerializeField] GameObject _hungerbar;
    [SerializeField] GameObject _healthbar;
    [SerializeField] GameObject _expBar;

    [SerializeField] GameObject _orange;
    [SerializeField] GameObject _healthOverlay;

    [SerializeField] public GameObject _ui;
    public GameObject _levelUpMenu;
    public GameObject _levelUpNotification;
    public GameObject[] _levelUpButtons;

    /// <summary>
    /// Set by Desc and cleared by HideDesc; while it is true and the level-up menu is active,
    /// LevelUpMenu shows the description bubble.
    /// </summary>
    bool _showDesc;

    public TextMeshProUGUI _radioText;
    public GameObject _speechBubble;
    /// <summary>
    /// Queue of radio lines whose index 0 is the line on screen; _voiceText runs parallel, and
    /// Dialogue removes index 0 from both together.
    /// </summary>
    public List<string> _dialogueText;
    public List<AudioClip> _voiceText = new List<AudioClip>();
    public AudioSource _radioSource;
    public bool _dialogue;
    public float _textSpeed;
    public int _textProgress;

    /// <summary>
    /// Index of the hovered upgrade slot, or -1 for none; UpgradeSlot.SetText sets it and
    /// UpgradeKeep reads it on click.
    /// </summary>
    public int currentUpgradeSlotID;
    /// <summary>
    /// Index of the clicked kept-upgrade slot, or -1; UpgradeKeep removes that entry from its keep
    /// list.
    /// </summary>
    public int currentKeepSlotID;
    public GameObject _upgradeKeep;

    Doge _player;

    /// <summary>
    /// State goes to the existing _instance when there is one, because this copy is destroyed at
    /// the end; in the CarScene scene the HUD and radio are hidden, elsewhere the HUD is shown.
    /// </summary>
    void Awake()
    {
        currentUpgradeSlotID = -1;
        if (FindFirstObjectByType<CarScene>() != null)
        {
            if (_instance == null)
            {
                _ui.SetActive(false);
            }
            else
            {
                _instance._ui.SetActive(false);
            }
            _speechBubble.SetActive(false);
            _radioText.gameObject.SetActive(false);
        }
        else
        {
            if (_instance == null)
            {
                _ui.SetActive(true);
            }
            else
            {
                _instance._ui.SetActive(true);
            }
        }

        _dialogue = false;
        if (_instance == null)
        {
            // The persistent instance is given the Doge of the newly loaded scene, so Update reads
            // the current player.
            _player = FindFirstObjectByType<Doge>();
        }
        else
        {
            _instance._player = FindFirstObjectByType<Doge>();
        }
        // Runs before the duplicate check, so a copy is marked persistent and then destroyed in
        // the same Awake.
        DontDestroyOnLoad(gameObject);
        _menuInitiatePos = _menu.transform.localPosition;
        _menuAnimator = _menu.GetComponent<Animator>();
        if(FindFirstObjectByType<CarScene>() == null)
        {
            if (_instance == null)
            {
                _menuOpen = false;
            }
            else
            {
                _instance._menuOpen = false;
            }
        }

        if (_instance == null)
        {
            _instance = this;
        }
        if (_instance != this)
        {
            
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        // No HUD work in the CarScene scene, where Awake has already hidden the UI.
        if (FindFirstObjectByType<CarScene>() != null)
        {
            return;
        }
        RefreshDodgeHealthDisplay();
        _radioText.gameObject.SetActive(false);
        _speechBubble.SetActive(false);
        if (_dialogue)
        {
            Dialogue();
        }
        // Percent check: stomach 20 of max 100 gives 20, which shows the orange overlay when
        // _weakStomachThreshold is 20 or more.
        if(_player._stomach / _player._maxStomach * 100 <= _player._weakStomachThreshold)
        {
            _orange.SetActive(true);
        }
        else
        {
            _orange.SetActive(false);
        }
        if (_player._hp <= 1)
        {
            _healthOverlay.SetActive(true);
        }
        else
        {
            _healthOverlay.SetActive(false);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // && binds tighter than ||, so Escape acts when the menu object is inactive, or when
            // it is active and its animator is in neither slide state. Presses during a slide are
            // ignored.
            if (!_menuAnimator.gameObject.activeSelf || !_menuAnimator.GetCurrentAnimatorStateInfo(0).IsName("SlideIn") && !_menuAnimator.GetCurrentAnimatorStateInfo(0).IsName("SlideOut"))
            {
                if (_menuOpen)
                {
                    CloseMenu();
                }
                else
                {
                    _menuOpen = true;
                    _menu.SetActive(true);
                    // Hides the HUD while the menu is up; CloseMenu sets visible back to true.
                    _ui.GetComponent<Animator>().SetBool("visible", false);
                    
                }
            }
        }
        // A full bar reaches width 2: stomach 50 of max 100 gives an x scale of 1.
        _hungerbar.transform.localScale = new Vector3(FindFirstObjectByType<Doge>()._stomach / FindFirstObjectByType<Doge>()._maxStomach * 2, 0.1f, 1);
        _healthbar.transform.localScale = new Vector3(FindFirstObjectByType<Doge>()._hp / FindFirstObjectByType<Doge>()._maxHp * 2, 0.1f, 1);
        _expBar.transform.localScale = new Vector3(_gameManager._exp / _gameManager._expToNextLevel * 2, 0.1f, 1);

        LevelUpMenu();
        UpgradeKeepMenu();
    }

    void LevelUpMenu()
    {
        if (!_levelUpMenu.activeSelf)
        {
            return;
        }
        if (_showDesc)
        {
            _radioText.gameObject.SetActive(true);
            _speechBubble.SetActive(true);
        }
        
    }

    /// <summary>
    /// Keeps the bubble up for the whole time the keep screen is open, where UpgradeSlot.SetText
    /// writes the hovered upgrade's text.
    /// </summary>
    void UpgradeKeepMenu()
    {
        if (!_upgradeKeep.activeSelf)
        {
            return;
        }
        _radioText.gameObject.SetActive(true);
        _speechBubble.SetActive(true);
    }

    /// <summary>
    /// Fills the radio text with the name and description of the choice at buttonID, and leaves the
    /// old text when that entry is null.
    /// </summary>
    public void Desc(int buttonID)
    {
        _showDesc = true;
        if (_gameManager._upgradeSelection[buttonID] != null)
            _radioText.text = _gameManager._upgradeSelection[buttonID].GetComponent<UpgradeBase>()._name + "\n" +
                            _gameManager._upgradeSelection[buttonID].GetComponent<UpgradeBase>()._description;
    }
    public void HideDesc()
    {
        _showDesc = false;
    }

    /// <summary>
    /// Shows the head of the queue. A Space, left click or E press removes it and plays the next
    /// clip, so _voiceText needs at least as many entries as _dialogueText. An empty queue ends
    /// dialogue and clears _menuOpen.
    /// </summary>
    void Dialogue()
    {
        if (_dialogueText.Count <= 0)
        {
            _dialogue = false;
            _menuOpen = false;

            return;
        }
        _radioText.gameObject.SetActive(true);
        _speechBubble.SetActive(true);
        _radioText.text = _dialogueText[0];
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.E))
        {
            _dialogueText.RemoveAt(0);
            _voiceText.RemoveAt(0);
            if (_dialogueText.Count > 0)
            {
                _radioSource.clip = _voiceText[0];
                _radioSource.Play();
            }

        }

    }
    /// <summary>
    /// Rebuilds the hearts every frame. Every DogeHealth-tagged object is destroyed, so the prefab
    /// needs that tag or old icons pile up. Then one icon is made per step while i &lt; _hp, so hp
    /// 2.5 gives three. Icon i sits at x (-1.75 + 0.3i) * 200: i = 0 at -350, i = 1 at -290, all at
    /// y -171.
    /// </summary>
    void RefreshDodgeHealthDisplay()
    {
        foreach(GameObject HealthIcon in GameObject.FindGameObjectsWithTag("DogeHealth"))
        {
            Destroy(HealthIcon);
        }
        for (int i = 0; i < _player._hp; i++)
        {
            GameObject newHealthIcon = Instantiate(_dodgeHealthPrefab, _dodgeHealth.transform.position, Quaternion.identity, _dodgeHealth.transform);
            newHealthIcon.transform.localPosition = new Vector3((-1.75f + 0.3f * i) * 200, -0.855f * 200, 0);
        }
    }

    /// <summary>
    /// Active sub-menus close first and get out unless they are still sliding in. Only when none is
    /// active does the main menu slide out and the HUD return, so one call may close just the
    /// sub-menus.
    /// </summary>
    public void CloseMenu()
    {
        bool noSubMenuOpen = true;
        foreach (GameObject menu in _menus)
        {
            if (menu.activeSelf)
            {
                if (!menu.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("SlideIn"))
                {
                    menu.GetComponent<Animator>().SetTrigger("out");
                }
                noSubMenuOpen = false;
                
            }
        }
        if (noSubMenuOpen)
        {
            _menuAnimator.SetTrigger("out");
            _ui.GetComponent<Animator>().SetBool("visible", true);
        }
    }

    /// <summary>
    /// Toggles the sub-menu at menuID and closes the others. An active target gets out and is not
    /// reopened. Another menu still sliding in blocks the open and is left alone. Example: with
    /// menu 1 open and idle, OpenMenu(2) sends out to menu 1 and activates menu 2.
    /// </summary>
    public void OpenMenu(int menuID)
    {
        bool CanOpen = true;

        foreach (GameObject menu in _menus)
        {
            if (menu.activeSelf)
            {
                if (_menus[menuID] == menu)
                {
                    CanOpen = false;
                }
                if (_menus[menuID] != menu)
                {
                    if (menu.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("SlideIn"))
                    {
                        CanOpen = false;
                        continue;
                    }
                }
                menu.GetComponent<Animator>().SetTrigger("out");
            }
        }
        if (CanOpen)
        {
            _menus[menuID].SetActive(true);
        }
    }

    /// <summary>
    /// Adds the upgrade on button buttonID to the owned list through its _upgradeIdx into
    /// _allUpgrades and applies instant effects. It then clears the offers and hides the menu
    /// before calling CheckUpgrades.
    /// </summary>
    public void CloseLevelUpMenu(int buttonID)
    {
        _gameManager._upgrades.Add(_gameManager._allUpgrades[_levelUpButtons[buttonID].GetComponentInChildren<UpgradeBase>()._upgradeIdx]);
        _menuOpen = false;
        // Stomach+ and Health+ refill past the current maximum by the first data entry: _maxHp 3
        // with _data[0] "1" sets _hp to 4. InvariantCulture parses "0.5" the same under any system
        // locale.
        if (_levelUpButtons[buttonID].GetComponentInChildren<UpgradeBase>()._upgradeCodeName == "Stomach+")
        {
            _player._stomach = _player._maxStomach + float.Parse(_levelUpButtons[buttonID].GetComponentInChildren<UpgradeBase>()._data[0], CultureInfo.InvariantCulture);
        }
        if (_levelUpButtons[buttonID].GetComponentInChildren<UpgradeBase>()._upgradeCodeName == "Health+")
        {
            _player._hp = _player._maxHp + float.Parse(_levelUpButtons[buttonID].GetComponentInChildren<UpgradeBase>()._data[0], CultureInfo.InvariantCulture);
        }
        // Destroys the offered upgrade under every button, not just the chosen one; the owned list
        // holds the _allUpgrades entry, not the button's child.
        foreach (GameObject button in _levelUpButtons)
        {
            Destroy(button.GetComponentInChildren<UpgradeBase>().gameObject);
        }
        _levelUpMenu.SetActive(false);
        _gameManager.CheckUpgrades();

    }
}
