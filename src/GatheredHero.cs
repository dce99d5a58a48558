/*
 * One mercenary id with bullion, count, money and a list of uint collection values.
 */
using System.Collections.Generic;

public class GatheredHero
{
    public int nMercId;
    public ushort wBullion;
    public ushort wCount;
    public List<uint> m_listCollection;
    public int nMoney;
}
