/// <summary>
/// One ranking row: role id and name, kill count and sign time.
/// </summary>
public class MARankInfo
{
    public ulong roleId;
    public string roleName;
    public int nKillNum;
    public long tmSignTime;
}
