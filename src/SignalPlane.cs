/*
 * Runs signal-flare air support. InitAirPlane reads the battle's plane data, subscribes
 * ClickSingle to the fight UI's signal-bomb event, ranks the planes and starts waiting. Indices
 * queued by ShowPlane drive a chain of coroutines: WaitingForPlane dequeues one, PlaneComeIn plays
 * that plane's approach sound, PlaneShow shows the UI for a configured time, and PlaneGoAway plays
 * the exit sound and waits again. A click during the show runs PlaneOn, which starts the bomber
 * run or the parachute drop, then also exits through PlaneGoAway. AccountPlane and AccountDrops
 * report the data and tally items from clicked parachutes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 信号飞机信息控制器
/// </summary>
public class SignalPlane : MonoBehaviour
{
    /// <summary>
    /// Set by PlaneComeIn and read by PlaneShow, PlaneOn and CreatParachute, which all act on the
    /// plane that came in last.
    /// </summary>
    AirplaneData.Airplane currentAirlane;
    //飞机的index
    int planeIndex = 0;
    private AirplaneData airPlanedata;
    bool showing;

    /// <summary>
    /// Indices wait here in the order ShowPlane queued them; each pass of WaitingForPlane takes
    /// one.
    /// </summary>
    Queue<int> planeQueue = new Queue<int>();
    //单人使用信号枪空袭次数
    int singleBombCount = 1;

    void Start()
    {
        InitAirPlane();
    }
    void Update()
    {
        if (!BattleManager.Instance.isOver)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hitInfo;
                // Raycasts up to 100 units. Only colliders whose name contains "parachute" are
                // forwarded, so a parachute responds only after Hide enables its collider.
                if (Physics.Raycast(r, out hitInfo, 100))
                {
                    if (hitInfo.collider.name.Contains("parachute"))
                    {
                        hitInfo.collider.gameObject.GetComponent<Parachute>().OnClick();
                    }
                }
            }
        }
    }

    int ClickSingle()
    {
        // Starts a run only while uses remain, but always decrements. From 1, it starts a run and
        // returns 0; later calls return −1, −2 and start nothing.
        if (singleBombCount > 0)
        {
            StartCoroutine(PlaneOn());
        }
        singleBombCount -= 1;
        return singleBombCount;
    }

    /// <summary>
    /// 创建降落伞
    /// </summary>
    /// <returns></returns>
    IEnumerator CreatParachute()
    {
        int parachuteCount = currentAirlane.parachuteList.Count;
        float minX = Globals.MDataTableManager.GetConfig<PlaneConfig>().MinX;
        float maxX = Globals.MDataTableManager.GetConfig<PlaneConfig>().MaxX;

        for (int i = 0; i < parachuteCount; i++)
        {
            // Splits [minX, maxX] into count + 1 gaps and adds ±0.5 jitter. With minX −4, maxX 4
            // and three parachutes, the base x values are −4, −2 and 0.
            float x = (maxX - minX) * i / (parachuteCount + 1) + UnityEngine.Random.Range(-0.5f, 0.5f) + minX;
            Vector3 fromPos = new Vector3(x, 7, 5.87f);
            GameObject obj = Globals.MResourceManager.CreatGameObjectAtWord("Effects/parachute", fromPos, Vector3.zero);
            int id = currentAirlane.parachuteList[i].dropID[0];
            // The box texture follows the FuncType of the first drop id only.
            int idType = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(id).FuncType;
            obj.AddComponent<Parachute>().Show(fromPos, idType, currentAirlane.parachuteList[i].dropID, i);
            // The handler marks the clicked parachute in the plane data; the index i given to Show
            // links it back.
            obj.GetComponent<Parachute>().ClickParachte += (ind) =>
            {
                currentAirlane.parachuteList[ind].clicked = true;
            };

            // The waits grow with i, so parachutes spawn at 0, 1, 3 and 6 s. Destroy is queued
            // after each wait, so parachute i lives (i + 1) + 7 s; for i = 0 that is 8 s, against
            // a 4.5 s fall.
            yield return new WaitForSeconds((i + 1) * 1f);

            Destroy(obj, 7);
        }
        yield return 0;
    }

    public void ShowPlane()
    {
        planeQueue.Enqueue(planeIndex);
        planeIndex++;
    }

    public void CheckShow(int index)
    {
        if (BattleManager.Instance.MSignalPlane.airPlanedata != null)
        {
            // Queues a plane when this index is among the plane data's zombieMarks.
            if (airPlanedata.zombieMarks.Contains(index))
            {
                ShowPlane();
            }
        }
    }

    /// <summary>
    /// 初始化信号发射器，
    /// </summary>
    void InitAirPlane()
    {
        //判断是否使用了道具
        airPlanedata = BattleManager.Instance.SignalPlaneData;

        if (airPlanedata != null)
        {
            Globals.MUIManager.GetUI<UI_Fight>().ESignalBomb += ClickSingle;

            // Planes are ranked using the stage's monster count.
            airPlanedata.SetPlaneRank(BattleManager.Instance.MStageData.MonsterNum);

            if (airPlanedata.PlaneList.Count > 0)
            {
                WaitePlane();
            }
        }

    }

    public void WaitePlane()
    {
        StartCoroutine(WaitingForPlane());
        // Assigned after the coroutine starts; that chain reaches its first reader, PlaneShow,
        // only after PlaneComeIn's sound wait.
        singleBombCount = airPlanedata.SingleBombCount;
    }

    /// <summary>
    /// 控制飞机出现
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitingForPlane()
    {
        // Polls once per frame until an index is queued.
        while (planeQueue.Count == 0)
        {
            yield return 0;
        }
        StartCoroutine(PlaneComeIn(planeQueue.Dequeue()));


    }

    IEnumerator PlaneComeIn(int planeIndex)
    {
        // An index past the end of PlaneList ends the chain, because nothing restarts
        // WaitingForPlane from here.
        if (airPlanedata.PlaneList == null || airPlanedata.PlaneList.Count <= planeIndex)
        {
            yield break;
        }
        currentAirlane = airPlanedata.PlaneList[planeIndex];
        float time = 0;
        // Any other plane type leaves time at 0, so the show starts without a delay.
        switch (currentAirlane.planeType)
        {
            case EPlaneType.Bomber:
                time = Globals.MSoundManager.PlaneSoundIn("SoundBomber");
                break;
            case EPlaneType.Fighter:
                time = Globals.MSoundManager.PlaneSoundIn("SoundInvestigationOfMachine");
                break;
            case EPlaneType.Transporter:
                time = Globals.MSoundManager.PlaneSoundIn("SoundTransportPlane");
                break;
        }
        yield return new WaitForSeconds(time);
        StartCoroutine(PlaneShow());
    }

    IEnumerator PlaneShow()
    {
        // The show duration is config element 5, parsed with the invariant culture so a decimal
        // point reads the same under any locale.
        float time = float.Parse(Globals.MDataTableManager.GetConfig<PlaneConfig>().GetConfigElementByID(5), System.Globalization.CultureInfo.InvariantCulture);
        

        // PlaneOn clears this flag. If the player fires during the wait below, the timeout does
        // nothing and PlaneOn handles the exit.
        showing = true;

        // Once the battle is over, the chain stops here and the plane never leaves.
        if (BattleManager.Instance.isOver)
        {
            yield break;
        }
        Globals.MUIManager.GetUI<UI_Fight>().ShowSingle(true, singleBombCount);
        // Guidance arrows are shown only while uses remain and the battle is not paused.
        if (singleBombCount > 0 && !BattleManager.Instance.isPause)
        {
            switch (currentAirlane.planeType)
            {
                case EPlaneType.Bomber:
                    Globals.MGuidanceManager.BranchGuidance((byte)GuidanceID.UI_82, GuidanceResType.Arrow_Finger);
                    break;
                case EPlaneType.Fighter:
                    Globals.MGuidanceManager.BranchGuidance((byte)GuidanceID.UI_83, GuidanceResType.Arrow_Finger);
                    break;
                case EPlaneType.Transporter:
                    Globals.MGuidanceManager.BranchGuidance((byte)GuidanceID.UI_81, GuidanceResType.Arrow_Finger);
                    break;
            }
        }

        yield return new WaitForSeconds(time);
        //飞机离开
        if (showing)
        {
            Globals.MUIManager.GetUI<UI_Fight>().ShowSingle(false, singleBombCount);
            StartCoroutine(PlaneGoAway());
            showing = false;
        }
    }
    IEnumerator PlaneGoAway()
    {
        float time = Globals.MSoundManager.PlaneSoundOut();
        yield return new WaitForSeconds(time);
        StartCoroutine(WaitingForPlane());
    }
    IEnumerator PlaneOn()
    {
        // Clearing showing keeps PlaneShow's timeout from also sending the plane away.
        showing = false;
        yield return new WaitForSeconds(2f);
        // A Fighter has no action here; it only plays the sounds and leaves.
        switch (currentAirlane.planeType)
        {
            case EPlaneType.Bomber:
                StartCoroutine(BattleManager.Instance.MMonsterManager.StartPlane());
                break;
            case EPlaneType.Transporter:
                StartCoroutine(CreatParachute());
                break;
        }
        Globals.MUIManager.GetUI<UI_Fight>().ShowSingle(false, singleBombCount);
        float time = Globals.MSoundManager.PlaneSoundCome();
        yield return new WaitForSeconds(time);
        float timeBack = Globals.MSoundManager.PlaneSoundBack();
        yield return new WaitForSeconds(timeBack);
        StartCoroutine(PlaneGoAway());
    }

    public void AccountPlane()
    {
        // Stops every coroutine on this component, ending the plane chain, before the data is
        // sent.
        StopAllCoroutines();
        //空袭数据要发送到服务端
        if (airPlanedata != null)
        {
            NetSender.Instance.OnPlaneInfo(airPlanedata);
        }
    }

    public void AccountDrops(ref Dictionary<int, int> allDropItem)
    {     
        //补给物资掉落
        if (airPlanedata != null)
        {
            foreach (AirplaneData.Airplane item in airPlanedata.PlaneList)
            {
                if (item.planeType == EPlaneType.Transporter)
                {
                    foreach (AirplaneData.Parachute par in item.parachuteList)
                    {
                        if (par.clicked)
                        {
                            // Counts repeats per parachute: drop ids [5, 5, 7] become {5: 2, 7:
                            // 1}, which is then merged into allDropItem.
                            Dictionary<int, int> tmp = new Dictionary<int, int>();
                            foreach (int dropId in par.dropID)
                            {
                                if (tmp.ContainsKey(dropId))
                                {
                                    tmp[dropId]++;
                                }
                                else
                                {
                                    tmp[dropId] = 1;
                                }
                            }

                            HelpUtil.ConvertItem(ref allDropItem, tmp);
                        }
                    }
                }
            }
        }    
    } 
}
