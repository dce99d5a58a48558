/*
 * Keeps the number of active civilian copies in line with a people count. FreshRoom derives a
 * target and a cap, creates or deactivates copies to match, and restarts a loop that brings
 * newcomers in through a door. Copies are siblings of the Civilian template, which is skipped by
 * name, and inactive copies are reused. RoomPeople rises in CreatOne and falls through each copy's
 * WhenOutRoom event.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 管理居民在房间中的出入，并修饰其大小
/// </summary>
public class CivilianManager : MonoBehaviour
{
    public int allPeople{ private get; set; }

    public int RoomPeople { private get; set; }
    float comeInRate;

    //预制体
    GameObject Pfb;

    private void Awake()
    {
        Pfb = transform.FindChild("Civilian").gameObject;
    }

    int maxRoomPeople = 10;

    int _case = 1;
    int depth = 4;
    public void FreshRoom(int peopleNum, int statu)
    {
        _case = statu;
        allPeople = peopleNum;
        // The rate uses the cap from the previous call, 10 at first, because the cap is recomputed
        // afterwards.
        comeInRate = (float)allPeople / maxRoomPeople;

        // For 35 people the cap is min(3 + 1, 35, 10) = 4 and the target ceil(3.5) = 4; for 0
        // people both are 0.
        maxRoomPeople = Mathf.Min(Mathf.FloorToInt(allPeople / 10f) + 1, allPeople);
        maxRoomPeople = Mathf.Min(maxRoomPeople, 10);

        int aimAmount = Mathf.Min(Mathf.CeilToInt(allPeople / 10f), 10);

        //删除 或生成
        if (allPeople >= 0)
        {
            int subAmount = aimAmount - RoomPeople;
            if (subAmount > 0)
                CreatSome(subAmount);
            else
                DeleteSome(-subAmount);
        }

        // Stopping the old loop keeps a single spawner running.
        if (routine != null)
        {
            StopCoroutine(routine);
            routine = null;
        }

        routine = StartCoroutine(StartLoop());
    }

    void DeleteSome(int num)
    {
        if (num == 0)
            return;
        int m = 0;

        // Deactivates the first num active copies in child order; each one triggers WhenOutRoom
        // and lowers RoomPeople.
        foreach (Transform  t in Pfb.transform.parent)
        {
            if (t.name == Pfb.name) continue;
            if (t.gameObject.activeInHierarchy)
            {
                t.gameObject.SetActive(false);
                m++;
                if (m >= num)
                    return;
            }
        }
    }

    void CreatSome(int num)
    {
        for (int i=0;i<num;i++)
        {
            CreatOne(false);
        }
    }

    void CreatOne(bool fromDoor = true)
    {
        RoomPeople++;
        GameObject newP = null;

        foreach (Transform t in Pfb.transform.parent)
        {
            if (t.name == Pfb.name) continue;
            if (!t.gameObject.activeInHierarchy)
            {
                newP = t.gameObject;
                // A reused copy keeps its own uiDepth.
                depth = newP.GetComponent<CivilianAI>().uiDepth;
                break;
            }
        }

        if (newP == null)
        {
            newP = Instantiate(Pfb);
            newP.transform.parent = Pfb.transform.parent;
            newP.transform.localScale = Pfb.transform.localScale;

            // A new copy takes the last seen depth plus 3, leaving room for SetTip's three layers.
            depth+=3;

            // Subscribed only when instantiated, so each copy decrements RoomPeople once per
            // deactivation.
            newP.GetComponent<CivilianAI>().WhenOutRoom += () => { RoomPeople--; };
        }

        newP.gameObject.SetActive(true);
        //根据消费不同，动画不同，速度不同，驱逐时机不同
        newP.GetComponent<CivilianAI>().ComeOn(_case, depth, fromDoor);
    }

    public void DrivePeople()
    {
        foreach (Transform t in Pfb.transform.parent)
        {
            if (t.name == Pfb.name) continue;
            if (t.gameObject.activeInHierarchy)
            {
                t.GetComponent<CivilianAI>().DriveAway();
            }
        }
    }

    Coroutine routine;

    IEnumerator StartLoop()
    {
        while (1==1)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 4f));
            // Every 2 to 4 s a door entry happens with chance comeInRate, and only while
            // RoomPeople is under the cap.
            if (UnityEngine.Random.Range(0, 1f) < comeInRate && RoomPeople < maxRoomPeople)
            {
                CreatOne();
            }
        }
    }
}
