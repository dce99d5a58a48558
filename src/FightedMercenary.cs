/// <summary>
/// Battle tallies for one mercenary: id, exp, hp, emotion id, kill, shot and win counts, and added
/// emotion bytes with their count.
/// </summary>
public class FightedMercenary
{
    public int m_nId;
    public int m_nExp;
    public int m_nHp;
    public int m_nEmotionID;
    public int nKillZombie;
    public int nMaxShot;
    public int nShotHead;
    public int nUseSpecialSkill;
    public int nGamblingWin;
    public int nEmotionNum;
    public byte m_addedEmotionCount;
    public byte[] m_addedEmotion;
}
