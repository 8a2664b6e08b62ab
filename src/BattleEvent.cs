/// <summary>
/// Battle event identifiers; the only value, Attack, is 10000.
/// </summary>
public enum BattleEvent
{
    Attack = 10000
}
