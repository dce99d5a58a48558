/*
 * One monster entry: its number, time, monster id, x position, line byte and dropped items.
 */
using System.Collections.Generic;

public class BattleMonsterInfo
{
    public ushort wNo;
    public ushort wTime;
    public int nMonsterId;
    public float fXPos;
    public byte byLine;
    public byte byItemCount;
    public List<DropItem> listItem;
}
