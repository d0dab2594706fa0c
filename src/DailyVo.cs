/*
 * One daily reward row: an id, the item to grant and its count.
 */
using UnityEngine;

public class DailyVo : System.Object
{
    public int id;

    public int itemId;

    public int itemNum;
}
