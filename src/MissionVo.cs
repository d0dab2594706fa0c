/*
 * Holds one mission row as plain public fields, with no behaviour.
 */
using UnityEngine;

public class MissionVo : System.Object
{
    public uint id;
    public string name;
    public string scene_name;
    public string pic;
    public uint unlock_money;
}
