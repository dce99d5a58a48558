/*
 * Runs each civilian's behaviour as a state machine: CivilianAI.ChangeState calls Exit on the old
 * state and Enter on the new one, and SMUpdate calls Execute every frame. Walks and fades are
 * DOTween tweens whose OnComplete callbacks choose the next state. A door fade-in leads to
 * wandering or to the far door, wandering ends in speaking, and speaking leads back to wandering
 * or out. Reaching the door fades the civilian out and deactivates the object.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// 对话状态机状态
/// </summary>
public class CivState
{
    /// <summary>
    /// 字段CivilianAI的引用
    /// </summary>
    protected CivilianAI _troll;
    //是否被驱逐
    public bool beDrave = false;


    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="troll"></param>
    public CivState(CivilianAI troll)
    {
        this._troll = troll;
    }

    /// <summary>
    /// 入口
    /// </summary>
    public virtual void Enter() { }
    /// <summary>
    /// 内容
    /// </summary>
    public virtual void Execute() { }
    /// <summary>
    /// 出口
    /// </summary>
    public virtual void Exit() { }

}
//进入房间
public class StateFadeIn : CivState
{
    public StateFadeIn(CivilianAI troll) : base(troll)
    {
    }
    public override void Enter()
    {
        if (_troll == null)
        {
            Debug.LogError("_troll == null");
            return;
        }
        if (_troll.bodySkin == null)
        {
            Debug.LogError("_troll.bodySkin==null");
            return;
        }
        // Starts fully transparent so the 1.5 s fade to alpha 1 below shows the civilian
        // appearing.
        _troll.bodySkin.material.color = new Color32(255, 255, 255, 0);

        // GetInOutPoint with no argument picks a random door and records the side in comeFormLeft,
        // which StateGotoDoor reads to leave by the other door.
        _troll.Trans.localPosition = _troll.GetInOutPoint();


        _troll.ani.Play("Idle_001");

        //添加透明度变化
        Tweener tw = _troll.bodySkin.material.DOFade(1, 1.5f);
        Globals.MUIManager.AddTweener(tw);
        tw.OnComplete(FinshFadeIn);
        tw.Play();
    }

    void FinshFadeIn()
    {
        // 80% of arrivals wander to a point in the room; the rest cross straight to the far door.
        if (UnityEngine.Random.Range(0, 1f) < 0.8f)
            _troll.ChangeState(_troll.stateGotoNextPoint);
        else
            _troll.ChangeState(_troll.stateGotoDoor);


    }

    public override void Execute()
    {

    }

    public override void Exit()
    {
        _troll = null;
    }
}

//路过房间
public class StateGotoNextPoint : CivState
{
    Tweener twnr;

    public StateGotoNextPoint(CivilianAI troll) : base(troll)
    {
    }

    public override void Enter()
    {
        int pos = 0;
        // The target x lies in [lDl, rDr) and at least 100 units away. Near an edge only the far
        // side is used, so with lDl = -283 and x = -250 the target comes from [-150, 276).
        if (_troll.Trans.localPosition.x - _troll.lDl < 100)
            pos = UnityEngine.Random.Range((int)_troll.Trans.localPosition.x + 100, _troll.rDr);
        else if (_troll.rDr - _troll.Trans.localPosition.x < 100)
            pos = UnityEngine.Random.Range(_troll.lDl, (int)_troll.Trans.localPosition.x - 100);
        else
        {
            int dis = (int)_troll.Trans.localPosition.x - _troll.lDl + (_troll.rDr - (int)_troll.Trans.localPosition.x);
            // Picks a side with odds proportional to the space on it: at x = 0 with the default
            // bounds, the left wins 283 times in 559.
            if (UnityEngine.Random.Range(0, dis) < (int)_troll.Trans.localPosition.x - _troll.lDl)
                pos = UnityEngine.Random.Range(_troll.lDl, (int)_troll.Trans.localPosition.x - 100);
            else
                pos = UnityEngine.Random.Range((int)_troll.Trans.localPosition.x + 100, _troll.rDr);
        }


        float distant = _troll.Trans.localPosition.x - pos;

        // A negative x scale mirrors the model so it faces right when the target is to the right.
        if (distant < 0)
            _troll.Trans.localScale = new Vector3(-1, 1, 1) * 5350;
        else
            _troll.Trans.localScale = Vector3.one * 5350;

        // Duration is distance over speed, and the linear ease keeps the pace constant, so 200
        // units at speed 40 take 5 s.
        twnr = _troll.Trans.DOLocalMoveX(pos, Mathf.Abs(distant) / _troll.speed, false);
        Globals.MUIManager.AddTweener(twnr);

        twnr.SetEase(Ease.Linear);
        twnr.OnComplete(FinshMoveTo);
        twnr.Play();

        _troll.ani.CrossFade(_troll.walk_ani);
    }

    void FinshMoveTo()
    {
        // A civilian that arrives by walking speaks an ordinary line, so the driven flag is
        // cleared first.
        _troll.stateSpeak.beDrave = false;
        _troll.ChangeState(_troll.stateSpeak);
    }

    public override void Execute()
    {
    }

    public override void Exit()
    {
        _troll.ani.Stop();
        // Kill(false) does not complete the tween, so its OnComplete cannot switch state after
        // another state has taken over.
        twnr.Kill(false);
    }
}
//去门口
public class StateGotoDoor : CivState
{
    Tweener twnr;
    Vector3 targetPos = Vector3.zero;

    public StateGotoDoor(CivilianAI troll) : base(troll)
    {
    }

    public override void Enter()
    {
        // Exits by the door opposite the entry side; GetInOutPoint then records the exit side in
        // comeFormLeft.
        if (_troll.comeFormLeft)
        {
            targetPos = _troll.GetInOutPoint(CivilianAI.EFromWhichDoor.Right);
        }
        else
        {
            targetPos = _troll.GetInOutPoint(CivilianAI.EFromWhichDoor.Left);
        }

        float distant = _troll.Trans.localPosition.x - targetPos.x;

        if (distant < 0)
            _troll.Trans.localScale = new Vector3(-1, 1, 1) * 5350;
        else
            _troll.Trans.localScale = Vector3.one * 5350;

        twnr = _troll.Trans.DOLocalMoveX(targetPos.x, Mathf.Abs(distant) / _troll.speed, false);
        Globals.MUIManager.AddTweener(twnr);

        twnr.SetEase(Ease.Linear);
        twnr.OnComplete(FinshMoveTo);
        twnr.Play();

        _troll.ani.Play(_troll.walk_ani);
    }

    void FinshMoveTo()
    {
        if (_troll.gameObject == null) return;
        _troll.ani.CrossFade("Idle_001");

        // Second phase is a 1.5 s fade out, stored in twnr so Exit kills whichever phase is
        // running.
        twnr = _troll.bodySkin.material.DOFade(0, 1.5f);
        twnr.OnComplete(FinshFadeOut);
        twnr.Play();
    }

    void FinshFadeOut()
    {
        if (_troll.gameObject == null) return;

        // Deactivation raises WhenOutRoom through CivilianAI.OnDisable; the color reset leaves the
        // material opaque for a reused copy.
        _troll.gameObject.SetActive(false);
        _troll.bodySkin.material.color = Color.white;
        _troll.ani.Stop();
    }

    public override void Execute()
    {

    }

    public override void Exit()
    {
        twnr.Kill(false);
    }
}
//说话
public class StateSpeak : CivState
{
    public StateSpeak(CivilianAI troll) : base(troll)
    {
    }
    float _time;
    float aniTime;
    List<string> ani = new List<string>();

    public override void Enter()
    {
        _troll.ani.Play();

        // Queues 3 to 6 idle clips, since the int Random.Range excludes 7. With 60% chance one
        // extra spoken entry goes at index txtPos: aniNum 4 and txtPos 2 give idle, idle, spoken,
        // idle, idle.
        int aniNum = UnityEngine.Random.Range(3, 7);

        if (UnityEngine.Random.Range(0, 1f) < 0.6f)
        {
            int txtPos = UnityEngine.Random.Range(0, aniNum);
            for (int i = 0; i < aniNum + 1; i++)
            {
                if (i == txtPos)
                {
                    string txt = string.Empty;
                    // GetWord fills txt with the line to display and returns the clip name to play
                    // with it.
                    ani.Add(_troll.GetWord(ref txt, beDrave));
                    SetTip(txt);
                }
                else
                    ani.Add(IdleAni());
            }
        }
        else
        {
            for (int i = 0; i < aniNum; i++)
            {
                ani.Add(IdleAni());
            }
        }
    }

    string IdleAni()
    {
        if (_troll._case <= 2)
        {
            // Random.Range(1, 3) returns 1 or 2, giving two equally likely idle clips per
            // category.
            switch (UnityEngine.Random.Range(1, 3))
            {
                case 1:
                default:
                    return "Idle_001";
                case 2:
                    return "Idle_003";


            }
        }
        else
        {
            switch (UnityEngine.Random.Range(1, 3))
            {
                case 1:
                default:
                    return "Idle_004";
                case 2:
                    return "Idle_002";

            }
        }
    }

    public override void Execute()
    {
        if (ani.Count > 0)
        {
            // Plays the next clip once the previous clip's length has passed, or at once while
            // aniTime is still 0.
            if (_time > aniTime || aniTime == 0)
            {
                aniTime = _troll.ani[ani[0]].length;
                _troll.ani.CrossFade(ani[0]);
                ani.RemoveAt(0);
                _time = 0;
            }

        }

        _time += Time.deltaTime;

        // Leaves once the queue is empty and more than 5 s have passed since the last clip
        // started, with even odds between the door and another point.
        if (ani.Count == 0 && _time > 5)
        {
            HideText();
            if (UnityEngine.Random.Range(0, 1f) > 0.5f)
                _troll.ChangeState(_troll.stateGotoDoor);
            else
                _troll.ChangeState(_troll.stateGotoNextPoint);
        }

    }

    public void SetTip(string str)
    {
        // The background sits at uiDepth, the root one above and the label two above, so text
        // draws over the bubble; CivilianManager spaces copies three apart.
        _troll.Tip.GetComponent<UIWidget>().depth = _troll.uiDepth + 1;
        _troll.SP_Tip.GetComponent<UIWidget>().depth = _troll.uiDepth;
        _troll.LB_Tip.GetComponent<UIWidget>().depth = _troll.uiDepth + 2;

        float y = UnityEngine.Random.Range(0.021f, 0.023f);

        int i = 1;
        // i follows the parent's facing, so the bubble's x scale of -0.00015 * i cancels a
        // mirrored parent and keeps the text readable.
        if (_troll.transform.localScale.x>0)
            i = -1;

        _troll.LB_Tip.overflowMethod = UILabel.Overflow.ResizeHeight;
        _troll.LB_Tip.text = str;
        // The label first resizes its height to fit; the background then takes the label size plus
        // 28 in each dimension.
        _troll.SP_Tip.width = (int)_troll.LB_Tip.localSize.x + 28;
        _troll.SP_Tip.height = (int)_troll.LB_Tip.localSize.y + 28;



        _troll.Tip.transform.localPosition = new Vector3(-0.0012f * i, y - 0.0038f);
        _troll.Tip.transform.localScale = new Vector3(-0.00015f * i, 0.00015f, 0.00015f);
        _troll.Tip.SetActive(true);
    }
    void HideText()
    {
        _troll.Tip.SetActive(false);
    }

    public override void Exit()
    {
        HideText();
        // Clearing matters when DriveAway re-enters this state mid-queue, because Enter appends to
        // the list.
        ani.Clear();
        _troll.ani.Stop();
    }
}
//准备离开房间
public class StateDriveAway : CivState
{
    public StateDriveAway(CivilianAI troll) : base(troll)
    {
    }
    public override void Enter()
    {

    }

    public override void Execute()
    {

    }

    public override void Exit()
    {
    }
}
