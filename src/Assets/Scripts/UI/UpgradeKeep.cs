/*
 * Builds the screen where the player picks which upgrades to keep. RefreshUpgradeSlots lays out
 * _keepAmount keep slots and a 3-by-8 grid of upgrade slots. Update moves upgrades between the
 * grid and the keep list on left click, using the slot ids held by UI_Manager. Finish replaces
 * GameManager's upgrade list with the kept ones and respawns. keep and _keptupgradeSlots are
 * parallel lists in pick order, so one keep-slot index addresses both.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeKeep : MonoBehaviour
{
    public int _keepAmount = 3;
    public GameObject _upgradeKeepSlot;
    public GameObject _upgradeSlot;
    /// <summary>
    /// Grid slots in creation order, so index n is the slot that shows _gameManager._upgrades[n].
    /// </summary>
    private List<GameObject> _upgradeSlots = new List<GameObject>();
    private List<GameObject> _keptupgradeSlots = new List<GameObject>();
    public List<UpgradeBase> keep = new List<UpgradeBase>();
    public GameManager _gameManager;
    public UI_Manager _uIManager;
    public GameObject menuButtons;

    private void Awake()
    {
        _uIManager = FindFirstObjectByType<UI_Manager>();
        _gameManager = FindFirstObjectByType<GameManager>();
    }

    /// <summary>
    /// Resets the hover ids, the picks and every ClearableUIElement-tagged object. Keep slot l goes
    /// at y 140 - 130l (140, 10, -120 for three slots). Grid slot (i, j) gets number i*8 + j at x
    /// -180 + 60j, y 150 - 80i; row 1, column 2 is number 10 at (-60, 70).
    /// </summary>
    public void RefreshUpgradeSlots()
    {
        _uIManager.currentUpgradeSlotID = -1;
        _uIManager.currentKeepSlotID = -1;
        _keptupgradeSlots.Clear();
        keep.Clear();
        _upgradeSlots.Clear();
        foreach (GameObject keepSlot in GameObject.FindGameObjectsWithTag("ClearableUIElement"))
        {
            Destroy(keepSlot);
        }
        for (int l = 0; l < _keepAmount; l++)
        {
            GameObject newSlot = Instantiate(_upgradeKeepSlot, transform.position + new Vector3(-1.45f * 200, 0.70f * 200 - l * 0.65f * 200, 0), Quaternion.identity, transform);
            newSlot.GetComponent<KeepSlot>()._keepSlotID = l;
        }

        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 8; j++)
            {
                GameObject newSlot = Instantiate(_upgradeSlot, transform.position + new Vector3(-0.9f * 200 + j * 0.3f * 200, 0.75f * 200 - i * 0.4f * 200, 0), Quaternion.identity, transform);
                newSlot.GetComponent<UpgradeSlot>()._upgradeNo = i * 8 + j;
                _upgradeSlots.Add(newSlot);
            }
        }
    }

   
    /// <summary>
    /// Destroys every child not tagged Adult, including this object itself, since
    /// GetComponentsInChildren returns it too.
    /// </summary>
    public void Finish()
    {
        _gameManager._upgrades.Clear();
        foreach (UpgradeBase up in keep)
        {
            _gameManager._upgrades.Add(up);
        }
        foreach (Transform child in GetComponentsInChildren<Transform>())
        {
            if (!child.gameObject.CompareTag("Adult"))
            {
                Destroy(child.gameObject);
            }
        }
        _gameManager.Respawn();
    }

    /// <summary>
    /// A grid click adds an unchosen upgrade while fewer than _keepAmount are kept. A keep-slot
    /// click still works when the list is full; it removes that pick from both parallel lists,
    /// unmarks its grid slot and resets the keep id.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (_uIManager.currentUpgradeSlotID >= 0 || _uIManager.currentKeepSlotID >= 0)
            {
                if (keep.Count < _keepAmount || _uIManager.currentKeepSlotID >= 0)
                {
                    if (_uIManager.currentKeepSlotID < 0)
                    {
                        if (!_upgradeSlots[_uIManager.currentUpgradeSlotID].GetComponent<UpgradeSlot>()._chosen)
                        {
                            keep.Add(_gameManager._upgrades[_uIManager.currentUpgradeSlotID]);
                            _upgradeSlots[_uIManager.currentUpgradeSlotID].GetComponent<UpgradeSlot>()._chosen = true;
                            _keptupgradeSlots.Add(_upgradeSlots[_uIManager.currentUpgradeSlotID]);
                        }
                    }
                    else
                    {
                        keep.RemoveAt(_uIManager.currentKeepSlotID);
                        _keptupgradeSlots[_uIManager.currentKeepSlotID].GetComponent<UpgradeSlot>()._chosen = false;
                        _keptupgradeSlots.RemoveAt(_uIManager.currentKeepSlotID);
                        _uIManager.currentKeepSlotID = -1;
                    }
                }
            }
        }
    }
}
