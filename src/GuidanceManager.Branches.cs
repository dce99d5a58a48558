/*
 * Starts side ("branch") tutorials that temporarily take over CurrentStep from the main tutorial,
 * and decides whether gated features are open. A branch index maps to step 200000 + index*100.
 * Before the first branch starts, the trunk step is saved in _trunkStepBack so that the BrunchOver
 * case of ShowGuidance can restore it. checkBunchGuidance consults PlayerData's BranchRecord so a
 * finished branch does not start again. The camera-position overload runs as a coroutine and
 * builds its own highlight and tip positions from the side of the map the camera is on.
 */
using UnityEngine;
using System.Collections;using System.Collections.Generic;

public partial class GuidanceManager : MonoBehaviour
{
    #region 分支
    /// <summary>
    /// Event subscriptions held while a step waits. Each handler unsubscribes its own subscription
    /// when it acts.
    /// </summary>
    ISubscriber sb_FirstEnterBattle;
    ISubscriber sb_SecondEnterBattle;
    ISubscriber waiteWin;
    ISubscriber waiteStartGather;
    ISubscriber waiteHilicopterArrived;
    ISubscriber waiteHilicopterAttack;
    Coroutine waiteBack;

    /// <summary>
    /// Set true at the end of WaiteGuidance; ShowGuidance clears it only when showing a trunk step
    /// (below 200000).
    /// </summary>
    public bool MianGuidanceWaite = false;

    /// <summary>
    /// Map area awaited by OnMapUnlock; 0 once the unlock has been handled.
    /// </summary>
    byte waitOpenArea = 0;

    ISubscriber sb_WaitMapUnlock;

    /// <summary>
    /// Branch to start when the current branch reaches BrunchOver; reset to 0 after it is started.
    /// </summary>
    byte ChildBranch = 0;
    #endregion

    /// <summary>
    /// Index of the branch now running, 0 while on the trunk.
    /// </summary>
    int _tempBunrch = 0;
    /// <summary>
    /// Trunk step to return to when the running branch ends.
    /// </summary>
    int _trunkStepBack = 0;

    #region 分支诱导
    /// <summary>
    /// Starts a side tutorial unless it is already recorded as done. The main-line step is saved
    /// only when no branch is active. A branch that is already done falls through to childBranch,
    /// if there is one (above 0).
    /// </summary>
    public void BranchGuidance(byte startIndex, byte childBranch = 0)
    {
        if(!GameDefine.Setting_UseGuidance)
        {
            return;
        }
        if (checkBunchGuidance(startIndex))
        {
            // Calling again for the branch already running is ignored, so its step is not reset to
            // the first row.
            if (_tempBunrch == startIndex)
            {
                return;
            }
            else if (_tempBunrch == 0)
            {
                // Saved only when leaving the trunk; starting a branch from inside another branch
                // keeps the original trunk step.
                _trunkStepBack = CurrentStep;
            }
            _tempBunrch = startIndex;
            // For example, startIndex 12 gives step 201200.
            CurrentStep = 200000 + startIndex * 100;
            ShowGuidance();

            // Branches 11 to 13 freeze the battle: game paused, camera locked, helicopter paused.
            // BrunchOver undoes this when it finds the camera locked.
            if(startIndex <= 13 && startIndex >= 11)
            {
                Globals.MUIManager.GetUI<UI_Fight>().PasueGame(true);
                CameraMove._instance.canMove = false;
                BattleManager.Instance.MHelicopter.pause = true;
            }
            ChildBranch = childBranch;
        }
        else if (childBranch > 0)
        {
            // Recursion uses the default childBranch of 0, so it goes at most one level down.
            BranchGuidance(childBranch);
        }
        
    }

    /// <summary>
    /// True when guidance is enabled and BranchRecord has no entry for the index, or has one set to
    /// false.
    /// </summary>
    public bool checkBunchGuidance(byte startIndex)
    {
        if (!GameDefine.Setting_UseGuidance)
        {
            return false;
        }
        bool isExit = false;
        if (PlayerData.Instance.Guidance.BranchRecord.TryGetValue(startIndex, out isExit))
        {
            if(isExit)
            {
                return false;
            }
        }
        return true;
    }

    public void BranchGuidance(byte startIndex, Vector2 camPos, float y)
    {
        if(checkBunchGuidance(startIndex))
        {
            Debug.Log("devtrace");
            StartCoroutine(ShowGuidance(startIndex,camPos, y));
        }
    }

    /// <summary>
    /// This coroutine has no yield other than yield break, so StartCoroutine runs it to the end in
    /// the same call.
    /// </summary>
    IEnumerator ShowGuidance(byte startIndex, Vector2 camPos, float y)
    {
        if (checkBunchGuidance(startIndex))
        {
            if (_tempBunrch == startIndex)
            {
                yield break;
            }else if(_tempBunrch == 0)
            {
                _trunkStepBack = CurrentStep;
            }
            _tempBunrch = startIndex;
            CurrentStep = 200000 + startIndex * 100;
            
            
            // The config may still be null if Initi has not run yet.
            if (guidanceCfg == null)
            {
                guidanceCfg = Globals.MDataTableManager.GetConfig<GuidanceConfig>();
            }
            currentGuidanceData = guidanceCfg.GetConfigElementByID(CurrentStep);
            uiMian.SetCameraPos(camPos);

            float lightX = 0f;
            float tipx = y;

            // A camera x below -1000 puts the highlight at x -420 and the tip at -310; otherwise
            // they go to +420 and +310. The y argument is used for both.
            if (camPos.x < -1000)
            {
                lightX = -420;
                tipx = -310;
            }
            else
            {
                lightX = 420f;
                tipx = 310;
            }
            // For example, camPos.x -1500 and y 50 give "-420,50,100,100" for the highlight and
            // "-310,50" for the tip.
            deadTeadHight = lightX + "," + y + ",100,100";
            string tipXy = tipx + "," + y;

            SetCurrentPanel<UI_Guidance>();
            Globals.MUIManager.AddUI<UI_Guidance>((uipage) =>
            {
                string text = Language.Instance.GetWord(currentGuidanceData.Text);
                uipage.ShowUITipWithHighLight(text, deadTeadHight, tipXy);
            });
        }
    }
    #endregion

    #region 功能－开启
    /// <summary>
    /// When guidance is disabled, every feature counts as open. Default needs the saved trunk step
    /// to be above 104100. Enum values without a case return false.
    /// </summary>
    public bool IsFunctionOpen(EModelOpen mode = EModelOpen.Default)
    {
        if (!GameDefine.Setting_UseGuidance)
        {
            return true;
        }
        bool result = false;
        switch (mode)
        {
            case EModelOpen.Unlimted:
                {
                    result = true;
                    break;
                }
            case EModelOpen.Default:
                {
                    result = (PlayerData.Instance.Guidance.CurrentTrunkStep > 104100);
                    break;
                }
        }
        return result;
    }
    #endregion
}
