/*
 * Holds one achievement row's fields as public values, with no behaviour of its own.
 */
using UnityEngine;

public class AchievementVo:System.Object
{
    public int index;

    public int type;

    public string name;
    public string name_key;

    public string achieveName;
    public string achieveName_key;

    public int id;
    public string exID;

    public int needNum;



    public int[] rewards;
    public int[] rewardsNum; 

}
