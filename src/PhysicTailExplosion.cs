/*
 * Flies an object along a ballistic arc from a start point to a fixed explosion spot, with gravity
 * computed so the arc arrives at a chosen time. StartBomb derives that time from a target's x
 * position and speed, then computes the z velocity, g and the aim point, and starts StartMove.
 * StartMove places the object each fixed step from the closed-form trajectory. On arrival it fires
 * AfterExplosion, plays the blast sound, spawns a pooled effect and hides the model. Names
 * containing youtong, Doll or huojian_dantou get extra handling. OnEnable and OnDisable restore
 * what was hidden so the object can be launched again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PhysicTailExplosion : MonoBehaviour
{
    public delegate void LiuDanOver();

    public LiuDanOver AfterExplosion;
    public List<Monster> targets;

    bool backRoation;
    //当前重力加速度
    float g = 8;
    //爆炸物爆炸位置
    Vector3 explorPos = new Vector3(0, -1.706f, 4.485f);
    string explorEffect = "Effects/T_baozha_liudan";

    float sqrFloor = 0.040f;

    /// <summary>
    /// 开始爆炸跑动
    /// </summary>
    /// <param name="fromPos">开始位置</param>
    /// <param name="speed">初控水平速度、垂直速度</param>
    /// <param name="zombiePosX">爆炸方向position.x</param>
    /// <param name="zombieSpeed">爆炸方向speed.x</param>
    /// <param name="expEffect">爆炸特效</param>
    public void StartBomb(Vector3 fromPos, Vector2 speed, float zombiePosX, float zombieSpeed = 0, string expEffect = "Effects/T_baozha_liudan")
    {
        gameObject.SetActive(true);
        enabled = true;
        explorEffect = expEffect;
        //爆炸到达时间
        float time = (zombiePosX - fromPos.x) / (speed.x + zombieSpeed);
        //通过时间算出 Z 轴速度
        float speedz = (explorPos - fromPos).z / time;
        //通过时间和初始速度算出当前 g 值，领到地面时垂直速度为0
        float h = (explorPos - fromPos).y;
        // Solves fromPos.y + vy·t − g·t²/2 = explorPos.y for g. Example: target 6 units ahead,
        // speed.x 4, zombieSpeed 2 gives t = 1; then, from y = 0 with vy = 2, h = −1.706 and g =
        // 2·(2 + 1.706)/1 = 7.412.
        g = 2 * (speed.y * time - h) / (time * time);
        //运动初始速度
        Vector3 initSpeed = new Vector3(speed.x, speed.y, speedz);
        //爆炸对准Z的x值
        float explorPosX = speed.x * time + fromPos.x;
        // The x reached at time t, combined with the explosion y and z, so all three coordinates
        // arrive together.
        Vector3 explorAimPos = new Vector3(explorPosX, explorPos.y, explorPos.z);

        StartCoroutine(StartMove(fromPos, explorAimPos, initSpeed));
        if (name.Contains("youtong") || name.Contains("Doll"))
        {
            backRoation = true;
        }

        // sqrFloor is the squared arrival distance: 0.04, 0.25 and 0.16 mean radii of 0.2, 0.5 and
        // 0.4 units.
        if (name.Contains("youtong"))
        {
            sqrFloor = 0.250f;
        }

        if (name.Contains("Doll"))
        {
            sqrFloor = 0.160f;
        }

    }


    Vector3 currentPos = new Vector3();
    IEnumerator StartMove(Vector3 fromPos, Vector3 toPos, Vector3 speed)
    {
        float startTime = Time.timeSinceLevelLoad;
        currentPos = fromPos;
        Vector3 startV = new Vector3(1, 0, 0);
        Vector3 lastPosV = startV;
        transform.position = currentPos;
        Quaternion rot = new Quaternion();
        // Flight ends when the object is within sqrt(sqrFloor) of the aim point, or once it is no
        // higher than the aim point, whichever comes first.
        while ((currentPos - toPos).sqrMagnitude > sqrFloor && currentPos.y > toPos.y)
        {
            float passTime = Time.timeSinceLevelLoad - startTime;
            lastPosV = currentPos;
            // Position is computed from the elapsed time since launch, not from summed deltas, so
            // uneven steps do not add drift.
            currentPos.y = fromPos.y + passTime * speed.y - g * passTime * passTime / 2;
            currentPos.x = fromPos.x + speed.x * passTime;
            currentPos.z = fromPos.z + speed.z * passTime;
            transform.position = currentPos;

            //水桶及水壶会在空中180度翻转导致后面的炸弹/子弹也翻转了，这里让它始终保持固定方向
            if (backRoation)
            {
                Vector3 temp = currentPos - lastPosV;
                // Negating the y of the step aims the object along its path mirrored vertically.
                // For example, a step of (1, −1, 0) is aimed as (1, 1, 0).
                temp = new Vector3(temp.x, -temp.y, temp.z);
                rot.SetFromToRotation(startV, temp);
            }
            else
            {
                // Turns the local x axis onto the step just taken, so the object faces along its
                // path.
                rot.SetFromToRotation(startV, currentPos - lastPosV);
            }
            transform.rotation = rot;
            yield return new WaitForFixedUpdate();
        }

        // AfterExplosion is called without a null check, so it must be assigned before StartBomb.
        AfterExplosion();
        Globals.MSoundManager.PlaySound("SoundBlast");
        //爆炸特效
        MGameObject explo = Globals.MResourceManager.PoolCreateGameObject(explorEffect, toPos);

        Globals.MResourceManager.PoolDeleteGameObject(explo, 8);

        if (gameObject.name.Contains("youtong"))
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
        // For huojian_dantou, the smoke child stops emitting new particles while existing ones
        // finish, and every other child is deactivated.
        if (gameObject.name.Contains("huojian_dantou"))
        {
            GetComponent<MeshRenderer>().enabled = false;
            foreach (Transform item in transform)
            {
                //粒子
                if (item.name == "huojian_yan")
                {
                    var emission = item.gameObject.GetComponent<ParticleSystem>().emission;
                    emission.enabled = false;
                }
                //引擎
                else
                {
                    item.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            GetComponent<MeshRenderer>().enabled = false;
        }

        // After 6 s the component disables itself, which runs OnDisable, which deactivates the
        // object and restores its renderers.
        yield return new WaitForSeconds(6);
        enabled = false;

        yield break;
    }


    private void OnEnable()
    {
        // Together with StartBomb's SetActive and enabled, this brings back the rocket renderer
        // and the smoke emission that the blast turned off.
        gameObject.SetActive(true);
        if (gameObject.name.Contains("huojian_dantou"))
        {
            GetComponent<MeshRenderer>().enabled = true;
            foreach (Transform item in transform)
            {
                if (item.name == "huojian_yan")
                {
                    var emission = item.gameObject.GetComponent<ParticleSystem>().emission;
                    emission.enabled = true;
                }
            }
        }
    } 

    private void OnDisable()
    {
        // Disabling this component deactivates the whole GameObject. Children other than the smoke
        // child are reactivated, so the next launch shows a complete model.
        gameObject.SetActive(false);
        if (gameObject.name.Contains("huojian_dantou"))
        {
            GetComponent<MeshRenderer>().enabled = true;
            foreach (Transform item in transform)
            {    
                if (item.name != "huojian_yan")
                {
                    item.gameObject.SetActive(true);
                }
            }
        }
        else if (gameObject.name.Contains("youtong"))
        {
            this.transform.GetChild(0).gameObject.SetActive(true);
            GetComponent<MeshRenderer>().enabled = true;
        }
        else
        {
            GetComponent<MeshRenderer>().enabled = true;
        }
    }
}
