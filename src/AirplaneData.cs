/*
 * Turns a server plane-info message into a list of planes, each holding parachutes whose drop
 * lists repeat an item type once per unit of its count. SetPlaneRank is called later and fills
 * zombieMarks with zombie numbers: in order when there are no more zombies than planes, or as a
 * random distinct set sized to the plane count when there are more.
 */
using System.Collections.Generic;

/// <summary>
/// 飞机数据
/// </summary>

public class AirplaneData
{
    public byte SingleBombCount;
    public List<Airplane> PlaneList = new List<Airplane>();
    public List<int> zombieMarks = new List<int>();
    /// <summary>
    /// 每个飞机携带的降落伞
    /// </summary>
    public class Airplane
    {
        public EPlaneType planeType;
        public List<Parachute> parachuteList = new List<Parachute>();
    }

    /// <summary>
    /// 每个降落伞因子
    /// </summary>
    public class Parachute
    {
        public List<int> dropID;     // 资源掉落表
        public bool clicked = false;
    }
    
    public AirplaneData(CMsgServerPlaneInfo msg)
    {

        // Parsed from the plane config entry with ID 8; byte.Parse throws if that text is not a
        // whole number from 0 to 255.
        SingleBombCount = byte.Parse(Globals.MDataTableManager.GetConfig<PlaneConfig>().GetConfigElementByID(8));
        foreach (ServerPlaneInfo item in msg.m_listPlaneInfo)
        {
            Airplane plane = new Airplane();
            plane.planeType = (EPlaneType)item.m_byType;
            foreach (ServerPlaneRewardInfo subItem in item.m_listRewardInfo)
            {
                Parachute parachute = new Parachute();
               
                parachute.dropID = new List<int>();
                //获得多个物品时 将每个物品type塞进dropID里面
                foreach (var singeItem in subItem.m_listItem)
                {

                    // Expands counts into repeats: an item of type 7 with count 3 adds 7, 7, 7.
                    for(int i=0;i<singeItem.byItemCount;i++)
                        parachute.dropID.Add((int)singeItem.wItemType);
                   
                }
                plane.parachuteList.Add(parachute);
            }
            PlaneList.Add(plane);
        }
    }

    public void SetPlaneRank(int zombieCount)
    {
        // Nothing is marked until the guidance branch for random planes has been recorded.
        if(!PlayerData.Instance.Guidance.BranchRecord[(byte)EGuidance.RandomPlane])
            return;
        // With no more zombies than planes, zombies 1 to zombieCount are all marked. Marks are
        // appended without clearing earlier ones.
        if (zombieCount <= PlaneList.Count)
        {
            for (int i = 0; i < zombieCount; i++)
            {
                zombieMarks.Add(i + 1);
            }
        }
        else
        {
            int zombieID = 0;
            while (zombieMarks.Count < PlaneList.Count)
            {
                // Random.Range excludes its int upper bound, so the +1 includes zombieCount
                // itself; duplicates are redrawn, so 5 zombies and 3 planes end with three
                // distinct numbers from 1 to 5.
                zombieID = UnityEngine.Random.Range(1, zombieCount+1);
                if (!zombieMarks.Contains(zombieID))
                {
                    zombieMarks.Add(zombieID);
                }
            }
        }

    }


}
