/*
 * Win and loss counts for one mission id, as plain fields.
 */
using UnityEngine;

public class RankData : System.Object
{
    public uint missionId;
    public int winTimes;
    public int lossTimes;
}
