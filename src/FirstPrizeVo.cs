/*
 * One first-clear prize row: comma-separated item ids and counts per star tier, plus the star
 * conditions that BattleReward shows.
 */
using UnityEngine;

public class FirstPrizeVo : System.Object
{
    //id
    public int index; 
    //group
    public string group;  
    //关卡id
    public int mission_id; 
    public string oneStar; 
    //数量1
    public string oneNum; 
    public string twoStar; 
    //数量2
    public string twoNum; 
    public string threeStar; 
    //数量3
    public string threeNum; 
    public int useTime; 
    public int lastHealth;
    public int hitHead;
}
