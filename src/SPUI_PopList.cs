/*
 * Runs a drop-down menu. SetBts sorts entries by ascending rank and clones one button per entry,
 * named by its id. Each button click runs the external onClick handler and then HidePop, which
 * shows the chosen name on the main button and collapses the list. Clicking the main button
 * toggles the list between collapsed and a replayed TweenScale.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 弹出菜单
public class SPUI_PopList : MonoBehaviour
{
    public class PopListItem
    {
        public int id;
        public int rank;
        public string name;
    }
    public GameObject MainBT;
    public GameObject _Item;


    private bool Show;
    public UIEventListener.VoidDelegate onClick;
    private List<PopListItem> BTS =new List<PopListItem>(); 
    
    private void Awake()
    {
        
        UIEventListener.Get(MainBT).onClick += ClickMainBT;
    }

    public void SetBts(List<PopListItem> bts)
    {
        bts.Sort((PopListItem A,PopListItem B)=>{ return A.rank.CompareTo(B.rank);});
        this.BTS = bts;
        for (int i = 0; i < bts.Count; i++)
        {
            GameObject btn = GameObject.Instantiate(_Item) as GameObject;
            btn.transform.parent = _Item.transform.parent;
            btn.transform.localScale =_Item.transform.localScale;
            btn.transform.GetComponentInChildren<UILabel>().text = bts[i].name;
            btn.name = bts[i].id.ToString();
            btn.SetActive(true);
            // onClick is added with its value at this moment, so it must be assigned before
            // SetBts. Later changes to the field don't reach buttons that already exist.
            UIEventListener.Get(btn).onClick +=onClick;
            UIEventListener.Get(btn).onClick +=HidePop;
        }
        SetDefault();
        _Item.transform.parent.GetComponent<UIGrid>().Reposition();
    }

    //设置默认的开始项
    void SetDefault()
    {
        int rank = int.MaxValue;
        int id =0;
        int postion =0;
        // This picks the lowest rank, keeping the first entry on ties, which after the sort is
        // index 0. It labels the main button with that entry and fires onClick as if its button
        // had been clicked.
        for (int i = 0; i < this.BTS.Count; i++)
        {
            if(BTS[i].rank < rank )
            {
                rank = BTS[i].rank;
                 id = BTS[i].id;
                 postion =i;
            }
        }
        GameObject go = _Item.transform.parent.FindChild(id.ToString()).gameObject;
        this.MainBT.GetComponentInChildren<UILabel>().text = BTS[postion].name;
        onClick(go);

    }
    //打开菜单
    private void ClickMainBT(GameObject go)
    {
       
        if (Show == true)
        {
            _Item.transform.parent.parent.localScale = new Vector3(1,0,1);
        }
        else
        {
            _Item.transform.parent.parent.GetComponent<TweenScale>().ResetToBeginning();
            _Item.transform.parent.parent.GetComponent<TweenScale>().PlayForward();
        }

        Show = !Show;
    }
    //收起菜单
    private void HidePop(GameObject go)
    {
        // Button names hold the ids set in SetBts, so parsing a name recovers its entry. An id
        // with no match leaves the label empty.
        int id = int.Parse(go.name);
        string name = string.Empty;
        for (int i = 0; i < BTS.Count; i++)
        {
            if(BTS[i].id == id)
            {
                name = BTS[i].name;
                break;
            }
        }
        MainBT.GetComponentInChildren<UILabel>().text =name;
        _Item.transform.parent.parent.localScale =new Vector3(1,0,1);
        Show=false;
    } 
    
}
