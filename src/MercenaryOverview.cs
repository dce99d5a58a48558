/*
 * Plain data record for one mercenary entry: ids, resource and name strings, three clue texts,
 * unlock progress and two time counters.
 */
using UnityEngine;

public class MercenaryOverview 
{
    public int ID;
    //线索掉落的道具的ID
    public int ClueItemID;
    public string ResName;
    public string name;
    public int weaponType;
    public string clue1=string.Empty;
    public string clue2=string.Empty;
    public string clue3=string.Empty;
    public MercenaryData mercenary;
    public bool achived;
    //解锁的第几个线索了
    public int clueCount;
    public int alltime;
    public int restTime;
}
