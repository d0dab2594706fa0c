/// <summary>
/// The running totals PlayerManager keeps in m_PlayerRecord; achievement types use these values.
/// </summary>
public enum PlayerRecord
{
    CostGold = 1,
    CostSilver = 2,
    ShootHead = 3,
    KillZombieNum = 4,
    SuperPass = 5,
    BattleTime = 6,
}
