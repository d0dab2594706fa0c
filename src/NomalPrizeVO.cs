/*
 * One normal prize row. BattleReward splits rewardId and rewardNum on commas and pairs their
 * entries by position.
 */
using System;

public class NomalPrizeVO : System.Object
{
        //序据
        public int index; 
        //关卡组
        public string group; 
        //关卡号
        public int mission_id; 
        //奖励道具id-在奖励道具表当中查询
        public string rewardId; 
        //奖励道具数量1
        public string rewardNum; 
        //获得几率
        public string rewardRatio; 
}
