// the three kinds of upgrade that a level up offers one of each
public enum UpgradeCategory
{
    ATTACK,
    DEFENSE,
    UTILITY
}
