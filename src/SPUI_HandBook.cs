/*
 * Shows a paged catalogue of the zombies in zombiedInfoList. For each page it loads the zombie's
 * model into the panel. A zombie the player has recorded shows its stats, its description and a
 * looping idle animation; an unrecorded one shows a blackened, still model with no details. The
 * model and its animation coroutine are kept between pages and replaced only when the resource
 * name changes. Each stat is drawn as a row of pips, with as many lit as the stat's value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SPUI_HandBook : SPUI_Panel
{
    private GameObject HPObj;
    private GameObject ATKObj;
    private GameObject ArmorObj;
    private GameObject DodgeObj;
    private GameObject RecoveryObj;
    private GameObject MoveSpeedObj;
    private UISprite AttributeBg;
    private GameObject AttributeInfo;
    private UILabel LB_Page;
    private UILabel LB_Des;
    private GameObject model;

    public List<ZombiedInfo> zombiedInfoList = new List<ZombiedInfo>();
    public GameObject BT_Close { get; private set; }

    public GameObject BT_Left { get; private set; }

    public GameObject BT_Right { get; private set; }

    private ZombiedInfo currentZombie;
    private Coroutine routine;
    protected override void InitializeSPUI()
    {
        this.AttributeInfo = GetbyPath("FR/AttributeInfo");
        this.AttributeBg = GetbyPath("FR/AttributeBG").GetComponent<UISprite>();
        this.BT_Close = GetbyPath("FR/BT_Close");
        this.HPObj = GetbyPath("LB_HP/Point", AttributeInfo);
        this.ATKObj = GetbyPath("LB_ATK/Point", AttributeInfo);
        this.ArmorObj = GetbyPath("LB_HJ/Point", AttributeInfo);
        this.DodgeObj = GetbyPath("LB_Dodge/Point", AttributeInfo);
        this.RecoveryObj = GetbyPath("LB_Recovery/Point", AttributeInfo);
        this.MoveSpeedObj = GetbyPath("LB_MoveSpeed/Point", AttributeInfo);
        this.BT_Left = GetbyPath("FR/BT_Left");
        this.BT_Right = GetbyPath("FR/BT_Right");
        this.LB_Des = GetbyPath("FR/LB_Des").GetComponent<UILabel>();
        this.LB_Page = GetbyPath("FR/LB_Page").GetComponent<UILabel>();
    }
    /// <summary>
    /// page is 1-based, so page 3 reads index 2 and the label shows 3/Count. Whether a zombie is
    /// recorded is checked against the player's ZombiesIdData.
    /// </summary>
    public void SetZombiedsPageInfo(int page)
    {
        currentZombie = zombiedInfoList[Math.Abs(page - 1)];
        Transform model = GetbyPath("FR/Model").transform;
        bool actived = PlayerData.Instance.ZombieAltData.ZombiesIdData.Contains(currentZombie.Id);
        CreateMode(model, currentZombie.ResName, actived);
        GetbyPath("FR/SP_Line").transform.gameObject.SetActive(actived);
        if (!actived)
        {
            this.AttributeInfo.SetActive(false);
            AttributeBg.enabled = false;
            SetCompentColor(this.model, Color.black, !actived);
            LB_Des.text = string.Empty;
        }
        else
        {
            this.AttributeInfo.SetActive(true);
            this.AttributeBg.enabled = true;
            SetLevel(this.HPObj, currentZombie.HP);
            SetLevel(this.ATKObj, currentZombie.Attack);
            SetLevel(this.ArmorObj, currentZombie.Armor);
            SetLevel(this.DodgeObj, currentZombie.Dodge);
            SetLevel(this.RecoveryObj, currentZombie.Recover);
            SetLevel(this.MoveSpeedObj, currentZombie.Speed);
            LB_Des.text = currentZombie.Desc;
            SetCompentColor(this.model, Color.white, actived);
        }

        this.LB_Page.text = "[DCA200]" + Math.Abs(page) + "[-]/" + this.zombiedInfoList.Count;
    }

    /// <summary>
    /// Both callers pass true, so renderers on inactive children are tinted too.
    /// </summary>
    private void SetCompentColor(GameObject obj, Color currentColor, bool isactiveInHierarchy)
    {
        var childRenders = obj.GetComponentsInChildren<Renderer>(isactiveInHierarchy);
        for (int i = 0; i < childRenders.Length; i++)
        {
            if (null != childRenders[i] && null != childRenders[i].material)
            {
                childRenders[i].material.color = currentColor;
            }
        }
    }

    /// <summary>
    /// Each child of root is one pip, and the pip's first child is its lit part. The first level
    /// pips are lit, so level 3 with five pips lights pips 0 to 2; a level of 0 or less lights
    /// none.
    /// </summary>
    private void SetLevel(GameObject root, int level)
    {
        bool actived = false;
        for (int i = 0; i < root.transform.childCount; i++)
        {
            actived = i < level;
            root.transform.GetChild(i).GetChild(0).gameObject.SetActive(actived);
        }
    }

    /// <summary>
    /// Keeps the current model when its name matches; otherwise it destroys the model and stops its
    /// coroutine before loading a new one from ZombiePrefab/ under root. Any exception is caught
    /// and ignored, so a failed load leaves the page as far as it got.
    /// </summary>
    private void CreateMode(Transform root, string name, bool actived)
    {
        try
        {
            if (model != null && model.name != name)
            {
                UnityEngine.GameObject.Destroy(model);
                if (routine != null)
                    StopCoroutine(routine);
                model = null;
            }
            if (model == null)
            {
                model = Globals.MResourceManager.CreatGameObjectAtLocal("ZombiePrefab/" + name, root, Vector3.zero, Vector3.zero);
            }
            model.transform.parent = root;
            model.transform.localPosition = new Vector3(0, 0, 1);
            model.transform.localScale = Vector3.one * 100;

            // Only children and grandchildren are moved to the UI layer; deeper descendants keep
            // their layer.
            foreach (Transform item in model.transform)
            {
                foreach (Transform item2 in item)
                {
                    item2.gameObject.layer = LayerMask.NameToLayer("UI");
                }
                item.gameObject.layer = LayerMask.NameToLayer("UI");
            }

            if (actived)
                routine = StartCoroutine(PlayAnimtion(model));
            else
            {
                // A locked model is posed at the end of Idle_001 and then stopped, so it stands
                // still.
                Animation ani = model.GetComponent<Animation>();
                ani.Play("Idle_001");
                ani["Idle_001"].time = ani["Idle_001"].length;
                ani.Stop();
            }

        }
        catch
        {
        }
    }

    /// <summary>
    /// Loops until the Animation is gone: Idle_001 plays for a random 3 to 6 seconds, then
    /// currentZombie's sound plays and Idle_002 fades in for its full length. currentZombie is read
    /// at each pass, not when the loop starts.
    /// </summary>
    private IEnumerator PlayAnimtion(GameObject model)
    {
        var ani = model.GetComponent<Animation>();
        while (true)
        {
            if (ani == null) yield break;
            ani.Play("Idle_001");
            yield return new WaitForSeconds(UnityEngine.Random.Range(3f, 6f));
            if (ani == null) yield break;
            Globals.MSoundManager.PlaySound(currentZombie.Sound);
            ani.CrossFade("Idle_002");
            yield return new WaitForSeconds(ani["Idle_002"].length);
        }
    }
}
