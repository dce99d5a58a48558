/*
 * Builds a row of weapon cards that compare a mercenary's current weapon with candidate weapons,
 * and sends a reform request when a card's confirm button is clicked. SetReformInfo stores the
 * selected mercenary, then calls RefreshRefromWeapon, which clones the FR_Cwp template once per
 * weapon and returns each clone's BT_OK button for SetReformInfo to hook to ClickReformWeapon.
 * Each card's stat rows are cloned from its own GD_SL/SL template by SetReformWeaponAtr. The
 * weapon id is carried in the GameObject name of the card and of its button, and ClickReformWeapon
 * reads it back from the button.
 */
using UnityEngine;
using System.Collections.Generic;
public class SPUI_ReformWeapon : SPUI_Panel
{
    public GameObject BT_OK { get; private set; }
    public GameObject BT_Close { get; private set; }
    UITexture SP_Icon;
    UILabel LB_Name;
    public GameObject FR_Cwp;
    MercenaryOverview selectMer;

    protected override void InitializeSPUI()
    {
        // FR_Cwp is the card template; clones become its siblings, so the template itself is never
        // filled in or shown.
        FR_Cwp = GetbyPath("Anchor_Center/Cwp/GD/FR_Cwp");
        BT_OK = GetbyPath("BT_OK", FR_Cwp);
        BT_Close = GetbyPath("Anchor_Center/Cwp/BT_Close");
    }

    public void SetReformInfo(List<SPUI_Mercenary.CompareWeapon> weapons,MercenaryOverview selected)
    {
        // selectMer must be set before any click, because ClickReformWeapon reads the mercenary ID
        // from it.
        selectMer = selected;
        List<GameObject> btn = RefreshRefromWeapon(weapons);
        foreach(var go in btn)
        {
            UIEventListener.Get(go).onClick += ClickReformWeapon;
        }
    }

    void ClickReformWeapon(GameObject sender)
    {
        // The sender's name was set to the weapon id in RefreshRefromWeapon, so int.Parse throws
        // on a button that was not renamed that way.
        int weaponID = int.Parse(sender.name);
        NetSender.Instance.OnRefromWeaponReq(selectMer.mercenary.ID, weaponID);
    }

    //刷新换装显示
    public List<GameObject> RefreshRefromWeapon(List<SPUI_Mercenary.CompareWeapon> weapons)
    {
        // The template is hidden before cloning, and its parent is activated at the end; clones
        // are switched on one by one with SetActive(true).
        FR_Cwp.SetActive(false);
        List<GameObject> retList = new List<GameObject>();
        DeleteBrothers(FR_Cwp);
        int index = 0;
        foreach (var item in weapons)
        {
            GameObject go = GameObject.Instantiate(FR_Cwp);
            //名称
            GetbyPath("LB_Name", go).GetComponent<UILabel>().text = item.name;
            //Icon
            GetbyPath("SP_Icon", go).GetComponent<UITexture>().mainTexture = Resources.Load("UI/UIAtlas/UITextrue/Weapon/" + item.icon) as Texture2D;
            // Each SetReformWeaponAtr call clones this row under the row's parent, so rows appear
            // in call order. The integer is a word id for the row label. Only distance and reload
            // pass the "0.00" format.
            Transform pfb = GetbyPath("GD_SL/SL", go).transform;
            SetReformWeaponAtr(pfb,item.dmg,1000114);
            SetReformWeaponAtr(pfb,item.sp,1000115);
            SetReformWeaponAtr(pfb,item.cirit,1000118);
            SetReformWeaponAtr(pfb,item.distance,1000128,"0.00");
            SetReformWeaponAtr(pfb,item.expend,1000130);
            SetReformWeaponAtr(pfb,item.clip,1000131);
            SetReformWeaponAtr(pfb,item.reload,1000129,"0.00");
            go.name = item.id.ToString();
            go.transform.parent = FR_Cwp.transform.parent;
            NormalizeLocalScale(go);
            go.SetActive(true);
            GameObject btn = GetbyPath("BT_OK", go);
            // The button gets the same weapon-id name as its card; ClickReformWeapon parses this
            // name.
            btn.name = item.id.ToString();
            retList.Add(btn);
            // Centres the cards on x = 0 with 336 units between them. With 3 weapons, (Count - 1)
            // / 2 is 1, which gives x = -336, 0 and 336. With 2 weapons it is 0.5, which gives
            // -168 and 168.
            int tmpx = (int)((index - (weapons.Count - 1) / 2f) * 336);
            go.transform.localPosition = new Vector3(tmpx, 0f, 0f);
            index++;

        }
        FR_Cwp.transform.parent.gameObject.SetActive(true);
        return retList;
    }

    /// <summary>
    /// Fills one stat row with four things: the label from the word id, an up or down flag with the
    /// absolute change (next minus now), the new value, and two bars whose widths scale so that max
    /// equals 69 units.
    /// </summary>
    private void SetReformWeaponAtr(Transform pfb,SPUI_Mercenary.Attribute atr,int name,string format = null)
    {
        GameObject go = GameObject.Instantiate(pfb.gameObject);
        float tmp = atr.next - atr.now;
        GetbyPath("Name", go).GetComponent<UILabel>().text = Language.Instance.GetWord(name);
        // A zero change hides the flag and leaves the Add text empty. A positive change uses the
        // ar_up sprite and a negative one uses ar_down.
        if (tmp == 0f)
        {
            GetbyPath("Flag", go).SetActive(false);
        }else if(tmp > 0)
        {
            GetbyPath("Flag", go).GetComponent<UISprite>().spriteName = "ar_up";
        }else if(tmp < 0)
        {
            GetbyPath("Flag", go).GetComponent<UISprite>().spriteName = "ar_down";
        }
        if (format == null)
        {
            if (tmp == 0f)
            {
                GetbyPath("Add", go).GetComponent<UILabel>().text = string.Empty;
            }
            else
            {
                GetbyPath("Add", go).GetComponent<UILabel>().text = Mathf.Abs(tmp).ToString();
            }
            
            GetbyPath("Val", go).GetComponent<UILabel>().text = atr.next.ToString();
        }
        else
        {
            // With a format, the change and the value both use it. The one exception is a next
            // value of exactly zero, which is written with plain ToString.
            if (tmp != 0)
            {
                GetbyPath("Add", go).GetComponent<UILabel>().text = Mathf.Abs(tmp).ToString(format);
            }else
            {
                GetbyPath("Add", go).GetComponent<UILabel>().text = string.Empty;
            }

            if(atr.next != 0)
            {
                GetbyPath("Val", go).GetComponent<UILabel>().text = atr.next.ToString(format);
            }else
            {
                GetbyPath("Val", go).GetComponent<UILabel>().text = atr.next.ToString();
            }
            
            
        }
        // Capping at max happens after the text is written, so the labels show uncapped numbers
        // while the bars stay within 69 units.
        if (atr.next > atr.max)
            atr.next = atr.max;
        if (atr.now > atr.max)
            atr.now = atr.max;
        // For a gain, S (sprite zengzhang) spans the new value behind F at the current value;
        // otherwise the roles swap and S uses jianshao. Example: now 50, next 80, max 100 gives S
        // = 80*69/100 = 55 and F = 50*69/100 = 34.
        if (atr.next > atr.now)
        {
            GetbyPath("S", go).GetComponent<UISprite>().width = (int)(atr.next * 69 / atr.max);
            GetbyPath("F", go).GetComponent<UISprite>().width = (int)(atr.now * 69 / atr.max);
            GetbyPath("S", go).GetComponent<UISprite>().spriteName = "zengzhang";
        }
        else
        {
            GetbyPath("F", go).GetComponent<UISprite>().width = (int)(atr.next * 69 / atr.max);
            GetbyPath("S", go).GetComponent<UISprite>().width = (int)(atr.now * 69 / atr.max);
            GetbyPath("S", go).GetComponent<UISprite>().spriteName = "jianshao";
        }
        go.transform.parent = pfb.transform.parent;
        NormalizeLocalScale(go);
        go.SetActive(true);
    }
}
