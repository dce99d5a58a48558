/*
 * Holds one monster group: group number, a time value, a count and the group's monster entries.
 */
using System.Collections.Generic;

public class BattleGroupMonsterInfo
{
    public ushort wGroup;
    public ushort wPreTime;
    public ushort wMonsterCount;
    public List<BattleMonsterInfo> listMonster;
}
