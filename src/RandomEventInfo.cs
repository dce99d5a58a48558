/*
 * Plain value record pairing a random event id with its position.
 */
using UnityEngine;

public struct RandomEventInfo
{
    public int nEventId;            //随机事件id
    public byte byFreshType;        //刷新类型
    public Vector2 ptEventLocation; //事件位置
}
