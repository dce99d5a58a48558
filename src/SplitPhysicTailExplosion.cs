/*
 * Flies a projectile on the same timed ballistic arc as PhysicTailExplosion, but splits it two
 * thirds of the way through. StartBomb computes the time, gravity and velocities, records three
 * aim points spread along x around the impact point and returns them. StartMove flies the main
 * body. At the split it spawns the middle effect, hides the body's mesh and starts one
 * MoveToTarget per aim point; each creates a warhead, moves it to its point, destroys it and
 * spawns the explosion there. The over flag makes AfterExplosion fire only for the first warhead
 * to land.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplitPhysicTailExplosion : MonoBehaviour
{
    //爆炸方式：先飞离出来，然后再下落
    public delegate void LiuDanOver();

    public LiuDanOver AfterExplosion;

    //默认（0，-1.706，4.485f）
    float g = 8;
    /// <summary>
    /// Kept as a field because StartMove uses it to pick the split moment.
    /// </summary>
    float time = 0;
    //爆炸位置
    Vector3 explorPos = new Vector3(0, -1.706f, 4.485f);
    string explorEffect = string.Empty;
    string danTouEffect = string.Empty;
    string midEffect = string.Empty;
    List<Vector3> targets = new List<Vector3>();
    bool over = false;
    /// <summary>
    /// 开始爆炸跑动
    /// </summary>
    /// <param name="fromPos">开始位置</param>
    /// <param name="speed">初控水平速度、垂直速度</param>
    /// <param name="zombiePosX">爆炸方向position.x</param>
    /// <param name="zombieSpeed">爆炸方向speed.x</param>
    /// <param name="expEffect">爆炸特效</param>
    public List<Vector3> StartBomb(Vector3 fromPos, Vector2 speed, float zombiePosX, float zombieSpeed = 0, string midEft = "", string expEffect = "", string danTou = "")
    {

        gameObject.SetActive(true);
        explorEffect = expEffect;
        danTouEffect = danTou;
        midEffect = midEft;
        //爆炸到达时间
        time = (zombiePosX - fromPos.x) / (speed.x + zombieSpeed);
        //通过时间和初始速度算出当前 g 值，领到地面时垂直速度为0
        float h = (explorPos - fromPos).y;
        // Same solution as in PhysicTailExplosion: the g that brings the vertical motion to the
        // explosion height at time t.
        g = 2 * (speed.y * time - h) / (time * time);
        //通过时间算出 Z 轴速度
        float speedz = (explorPos - fromPos).z / time;


        //运动初始速度
        Vector3 initSpeed = new Vector3(speed.x, speed.y, speedz);
        //爆炸对准Z的x值
        float explorPosX = speed.x * time + fromPos.x;


        // Started before the aim points are added; the coroutine reads targets only at the split,
        // after at least one yield.
        StartCoroutine(StartMove(fromPos, initSpeed));

        // A quarter of the horizontal flight distance. With speed.x 4 and time 1.5 the distance is
        // 6 and off is 1.5, giving targets at x − 1.5, x and x + 1.5.
        float off = speed.x * time / 4;

        Vector3 explorAimPos1 = new Vector3(explorPosX - off, explorPos.y, explorPos.z);
        Vector3 explorAimPos2 = new Vector3(explorPosX, explorPos.y, explorPos.z);
        Vector3 explorAimPos3 = new Vector3(explorPosX + off, explorPos.y, explorPos.z);

        targets.Add(explorAimPos1);
        targets.Add(explorAimPos2);
        targets.Add(explorAimPos3);

        return targets;






    }


    Vector3 currentPos = new Vector3();
    IEnumerator StartMove(Vector3 fromPos, Vector3 speed)
    {
        float startTime = Time.timeSinceLevelLoad;
        float passTime = 0;
        currentPos = fromPos;
        Vector3 startV = new Vector3(1, 0, 0);
        Vector3 lastPosV = startV;
        transform.position = currentPos;
        Quaternion rot;
        rot = new Quaternion();
        // The main flight ends once elapsed time passes two thirds of the planned time; with time
        // 1.5 s, that is after 1 s.
        while (passTime <= time * 2 / 3)
        {
            passTime = Time.timeSinceLevelLoad - startTime;
            lastPosV = currentPos;
            currentPos.y = fromPos.y + passTime * speed.y - g * passTime * passTime / 2;
            currentPos.x = fromPos.x + speed.x * passTime;
            currentPos.z = fromPos.z + speed.z * passTime;
            transform.position = currentPos;
            rot.SetFromToRotation(startV, currentPos - lastPosV);
            transform.rotation = rot;
            yield return new WaitForFixedUpdate();
        }

        Vector3 midPos = transform.position;

        //爆炸特效
        MGameObject exploMid = Globals.MResourceManager.PoolCreateGameObject(midEffect, midPos);
        Globals.MResourceManager.PoolDeleteGameObject(exploMid, 4);

        //留下爆炸物的模型，让爆炸物飞出去
        foreach (Vector3 tag in targets)
        {
            // Each warhead starts from the split point and keeps the body's x and z velocities.
            StartCoroutine(MoveToTarget(midPos, tag, speed));
        }
        // Only the renderer is hidden; the body object stays active.
        GetComponent<MeshRenderer>().enabled = false;

        yield break;
    }

    IEnumerator MoveToTarget(Vector3 fromPos, Vector3 toPos, Vector3 speed)
    {
        GameObject obj = Globals.MResourceManager.CreatGameObjectAtWord(danTouEffect, fromPos, Vector3.zero);

        // Flight time is the horizontal gap divided by speed.x. With speed.x 4 and time 1.5, the
        // gaps from the split are 0.5, 2 and 3.5, giving 0.125 s, 0.5 s and 0.875 s.
        float _time = (toPos.x - fromPos.x) / speed.x;
        // The straight-line vertical rate from the split point to the target; the loop below still
        // subtracts gravity on top of it.
        speed.y = (toPos.y - fromPos.y) / _time;

        float startTime = Time.timeSinceLevelLoad;
        float passTime = 0;
        Vector3 curPos = new Vector3();
        curPos = fromPos;
        Vector3 startV = new Vector3(1, 0, 0);
        Vector3 lastPosV = startV;
        // Moves this object, not the warhead, to the split point.
        transform.position = curPos;
        Quaternion rot;
        rot = new Quaternion();
        // Uses the g that StartBomb computed for the main arc.
        while (passTime <= _time)
        {
            passTime = Time.timeSinceLevelLoad - startTime;
            lastPosV = curPos;
            curPos.y = fromPos.y + passTime * speed.y - g * passTime * passTime / 2;
            curPos.x = fromPos.x + speed.x * passTime;
            curPos.z = fromPos.z + speed.z * passTime;
            obj.transform.position = curPos;
            rot.SetFromToRotation(startV, curPos - lastPosV);
            obj.transform.rotation = rot;
            yield return new WaitForFixedUpdate();
        }

        //炸弹模型消失时，马上消失
        obj.GetComponent<MeshRenderer>().enabled = false;
        Destroy(obj);

        //爆炸特效
        MGameObject explo = Globals.MResourceManager.PoolCreateGameObject(explorEffect, toPos);
        // over is per component, so AfterExplosion runs at most once per instance, no matter how
        // many warheads land.
        if (!over)
        {
            AfterExplosion();
            over = true;
        }
        // The pooled explosion is handed back with a 5 passed to PoolDeleteGameObject.
        Globals.MResourceManager.PoolDeleteGameObject(explo, 5);

        yield break;
    }
}
