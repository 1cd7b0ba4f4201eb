/*
 * Plain data an upgrade object carries for menus, effects and lookups.
 */
using UnityEngine;

public class UpgradeBase : MonoBehaviour
{
    public string _name;
    public string _description;
    public UpgradeCategory _category;
    public int _upgradeIdx;
    public string _upgradeCodeName;
    public string[] _data;

}
