/// <summary>
/// Carries a group id, a monster count and a raw status byte array.
/// </summary>
public class BattleMonsterResultInfo
{
    public ushort wGroupId;
    public ushort wMonsterCount;
    public byte[] szMonsterStatus;
}
