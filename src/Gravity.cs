/*
 * Animates a dropped pickup in two phases and then credits it to the player. One of the three Drop
 * methods reads the item's type and amount from ItemConfig, picks a launch velocity and a fixed
 * collection point, and starts StartMove. StartMove flies the object along a ballistic arc with a
 * slow tilt until it falls back to the height it was dropped from. It then hands over to FollowUI,
 * which glides the object toward its collection point while tracking the camera's x, and fades it
 * out as it closes in. On arrival AddItem adds the reward to PlayerData and the object is returned
 * to the pool through its MGameObject.
 */
using System.Collections;
using UnityEngine;

public class Gravity : MonoBehaviour
{
    public GameObject sprite;
    private Camera uiCamera;
    private Camera mainCamera;
    private float speedx;
    private int itemType;
    private int itemNum;
    private int itemid;
    private float floor;
    private MGameObject _mgo;
    /// <summary>
    /// Downward acceleration for the arc in StartMove, in units per second squared.
    /// </summary>
    private float g = 11f;
    public Vector3 speed = new Vector3(1.2f, 4.2f, 0);
    public Vector3 startPos = new Vector3(0, 2, 0);
    private Vector3 currentPos = new Vector3();
    /// <summary>
    /// White with zero alpha; FollowUI fades toward this as the object nears its target.
    /// </summary>
    private Color32 tranp = new Color32(255, 255, 255, 0);
    /// <summary>
    /// Collection point for the current item: x is an offset added to the camera's x on every step,
    /// while y and z are used as absolute coordinates.
    /// </summary>
    private Vector3 targetPosFixed = Vector3.zero;
    //背包的坐标
    private Vector3 moneyPoint = new Vector3(4.5f, 5, 5.5f);
    private Vector3 bulletPoint = new Vector3(-2.2f, 5, 5.5f);
    private Vector3 foodPoint = new Vector3(1.2f, 5, 5.5f);
    /// <summary>
    /// Target for every type other than 13, 14 and 15; choosing it also opens the package display.
    /// </summary>
    private Vector3 otherPoint = new Vector3(0, -2, 10.3f);
    //生成大物资
    public void DropBig(Vector3 startPositon, GameObject sp, int id, MGameObject mgo)
    {
        _mgo = mgo;
        itemid = id;
        // FuncType picks the reward: 13 food, 14 bullets, 15 money, and anything else an item
        // counted in ItemDic.
        itemType = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(id).FuncType;
        // If Function is not an integer, itemNum becomes 0 and AddItem adds nothing for resource
        // types.
        int.TryParse(Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(id).Function, out itemNum);
        speedx = Random.Range(-1.8f, 1.8f);
        startPos = startPositon + new Vector3(0, 2, 0);
        sprite = sp;
        // The coroutine runs up to its first yield right here, before floor, targetPosFixed and
        // speed are assigned below. Its first pass has zero elapsed time, so it only places the
        // object at startPos, and the new values take effect from the next fixed step.
        StartCoroutine(StartMove());
        floor = startPositon.y;
        switch (itemType)
        {
            case 13:
                targetPosFixed = foodPoint;
                break;
            case 15:
                targetPosFixed = moneyPoint;
                break;
            case 14:
                targetPosFixed = bulletPoint;
                break;
            default:
                targetPosFixed = otherPoint;
                Globals.MUIManager.GetUI<UI_Fight>().ShowPackage();
                break;
        }
        // Vertical speed 6–9 launches big drops highest; Drop uses 3–5 and DropSmall 1–2. The z
        // component drifts the object along z at 0.2–1.2 units per second.
        speed = new Vector3(speedx, Random.Range(6f, 9f), Random.Range(0.2f, 1.2f));
    }
    //生成物资
    public void Drop(Vector3 startPositon, GameObject sp, int id, MGameObject mgo)
    {
        _mgo = mgo;
        itemid = id;
        itemType = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(id).FuncType;
        int.TryParse(Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(id).Function, out itemNum);
        speedx = Random.Range(-1.8f, 1.8f);
        startPos = startPositon + new Vector3(0, 2, 0);
        sprite = sp;
        StartCoroutine(StartMove());
        floor = startPositon.y;
        switch (itemType)
        {
            case 13:
                targetPosFixed = foodPoint;
                break;
            case 15:
                targetPosFixed = moneyPoint;
                break;
            case 14:
                targetPosFixed = bulletPoint;
                break;
            default:
                targetPosFixed = otherPoint;
                Globals.MUIManager.GetUI<UI_Fight>().ShowPackage();
                break;
        }
        speed = new Vector3(speedx, Random.Range(3f, 5f), Random.Range(0.2f, 1.2f));
    }
    //生成小物资
    public void DropSmall(Vector3 startPositon, int id, MGameObject mgo)
    {
        _mgo = mgo;
        itemid = id;
        itemType = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(id).FuncType;
        int.TryParse(Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(id).Function, out itemNum);
        // Narrower sideways spread than the other drops, and no sprite is assigned.
        speedx = Random.Range(-1.2f, 1.2f);
        startPos = startPositon + new Vector3(0, 2, 0);
        StartCoroutine(StartMove());
        floor = startPositon.y;
        switch (itemType)
        {
            case 13:
                targetPosFixed = foodPoint;
                break;
            case 15:
                targetPosFixed = moneyPoint;
                break;
            case 14:
                targetPosFixed = bulletPoint;
                break;
            default:
                targetPosFixed = otherPoint;
                Globals.MUIManager.GetUI<UI_Fight>().ShowPackage();
                break;
        }
        speed = new Vector3(speedx, Random.Range(1f, 2f), Random.Range(0.2f, 1.2f));
    }

    private IEnumerator StartMove()
    {
        transform.GetComponent<MeshRenderer>().material.color = Color.white;
        float startAngleX;
        // Leftward drops tilt toward a z angle between 0 and 50 degrees, rightward ones toward an
        // angle between -50 and 0.
        if (speedx < 0)
        {
            startAngleX = Random.Range(0f, 50f);
        }
        else
        {
            startAngleX = Random.Range(-50f, 0f);
        }
        float startTime = Time.timeSinceLevelLoad; //记录起始时间
        currentPos = startPos; //初始设定为起始点位置
        transform.position = currentPos;
        float timeAdd = 0;
        // Loops once per fixed step until the arc returns to the drop height. For example, with
        // speed.y 4 and a start 2 above floor, 2 + 4t - 5.5t² reaches 0 at about t = 1.07 s, with
        // the peak at t = 4/11 ≈ 0.36 s.
        while (currentPos.y > floor)
        {
            float passTime = Time.timeSinceLevelLoad - startTime; //计算已运动时间
            timeAdd += Time.deltaTime;
            float z;
            if (speedx < 0)
            {
                // Lerp clamps its fraction, so the tilt reaches startAngleX after 3 seconds and
                // stays there.
                z = Mathf.Lerp(0, startAngleX, timeAdd / 3);
            }
            else
            {
                z = Mathf.Lerp(0, startAngleX, timeAdd / 3);
            }
            transform.eulerAngles = new Vector3(0, 0, z);
            // Position is computed from total elapsed time rather than accumulated per step, so
            // uneven step timing does not bend the path.
            currentPos.y = startPos.y + passTime * speed.y - g * passTime * passTime / 2; //按运动方程计算当前高度
            currentPos.x = startPos.x + speed.x * passTime;
            currentPos.z = startPos.z + speed.z * passTime;
            transform.position = currentPos;
            yield return new WaitForFixedUpdate();
        }
        StartCoroutine(FollowUI());
    }

    private IEnumerator FollowUI()
    {
        // Camera that renders this object's layer; its x makes the target follow horizontal camera
        // movement.
        mainCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        var targetPosNow = new Vector3();
        Vector3.MoveTowards(transform.position, targetPosNow, 2f);
        while (true)
        {
            targetPosNow = new Vector3(mainCamera.transform.position.x + targetPosFixed.x, targetPosFixed.y, targetPosFixed.z);
            // Moves at most 0.25 units per fixed step, so a target 5 units away takes about 20
            // steps.
            transform.position = Vector3.MoveTowards(transform.position, targetPosNow, 0.25f);
            // Opacity tracks distance: beyond 2 units the colour stays fully white, at 1 unit
            // alpha is half, and it reaches transparent at the target.
            transform.GetComponent<MeshRenderer>().material.color = Color.Lerp(tranp, Color.white, (targetPosNow - transform.position).magnitude / 2);
            if ((transform.position - targetPosNow).magnitude <= 0.04f)
            {
                AddItem(itemType);
                // Returns the object to the pool, and yield break ends the movement.
                Globals.MResourceManager.PoolDeleteGameObject(_mgo, 0);
                yield break;
            }
            yield return new WaitForFixedUpdate();
        }
    }
    /// <summary>
    /// Resource types add itemNum to the matching counter. Any other type adds one to the item's
    /// count, ignoring itemNum, and does nothing when itemid is zero or negative.
    /// </summary>
    public void AddItem(int type)
    {
        if (type == 15)
        {
            PlayerData.Instance.BasicData.Money += itemNum;
        }
        else if (type == 13)
        {
            PlayerData.Instance.BasicData.Food += itemNum;
        }
        else if (type == 14)
        {
            PlayerData.Instance.BasicData.Bullets += itemNum;
        }
        else //道具
        {
            if (itemid > 0)
            {
                if (PlayerData.Instance.ItemDic.ContainsKey(itemid))
                {
                    PlayerData.Instance.ItemDic[itemid].Count++;
                }
                else
                {
                    PlayerData.Instance.ItemDic[itemid] = new ItemData(itemid, 1, 0, 255, string.Empty);
                    PlayerData.Instance.ItemDic[itemid].Count = 1;
                }

            }
        }
        // Refreshes the fight UI's resource display when GetUI returns one.
        var ui = Globals.MUIManager.GetUI<UI_Fight>();
        if (ui != null) ui.UpdateResInfo();
    }
    void OnDisable()
    {
        // Clears the horizontal speed whenever the component is disabled; the next Drop call sets
        // it again before StartMove reads it.
        speedx = 0;
    }
}
