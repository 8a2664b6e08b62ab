/*
 * Row types for JSON configs: each plant row gives a name, attack interval, attack value and base
 * coins, and each player level row gives a coin reward.
 */
namespace DataBase
{
    //植物配置(Config/PlantConfig.json 一行)
    public class PlantConfigDefine
    {
        public string Name;
        public double AttackInterval;
        public int AttackValue;
        public ulong BasicCoins;
    }

    //玩家等级配置(Config/ExpConfig.json 一行)
    public class ExpConfigDefine
    {
        public ulong CoinReward;
    }
}
