/*
 * One shop pack row. rewardId and rewardNum are text, compared and shown as strings.
 */
using UnityEngine;

public class GoogleShopVo:System.Object
{
    public int index;
    public int itemid;
    public string itemName;
    public string itemName_key;
    public int needMoney;
    public string rewardId;
    public string rewardNum; 
}
