/*
 * Serves as the base for the SPUI panels. On Awake it caches the root transform and lets the
 * subclass bind its nodes through InitializeSPUI. It then walks the whole hierarchy and gives
 * every UILabel with a positive TextID its localized word. Subclasses use the path lookups and the
 * small setters for labels, sprites, buttons and transforms. Bubble orders UIHeroHead lists.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class SPUI_Panel : MonoBehaviour
{
    private Transform thisTransform;
    private UILabel temp;
    private Transform tempTrans;

    protected abstract void InitializeSPUI();
    List<GameObject> rubbish = new List<GameObject>();

    public delegate void UIVoidDelegate();

    private void Awake()
    {
        // The order of these steps matters. thisTransform must be set before InitializeSPUI calls
        // GetbyPath, and localization runs last, so a label with a positive TextID ends up with
        // its localized word even if initialization wrote other text into it.
        thisTransform = transform;      
        InitializeSPUI();
        FIndLabel(transform);
    }
    private void FIndLabel(Transform root) 
    {
        // The walk is depth-first over all descendants and does not include root itself.
        for (int i = 0; i < root.childCount; i++)
        {
            tempTrans = root.GetChild(i);
            temp = tempTrans.GetComponent<UILabel>();
            if (temp != null)
            {
                if (temp.TextID > 0)
                {
                    temp.text = Language.Instance.GetWord(temp.TextID);
                }
            }
            
            FIndLabel(tempTrans);
        }
    }
    protected void SetText(int id ,string path) 
    {      
        GetbyPath(path).GetComponent<UILabel>().text = Language.Instance.GetWord(id);
    }
    protected void SetText(int id,GameObject  go)
    {
        go.GetComponent<UILabel>().text = Language.Instance.GetWord(id);
    }

    protected GameObject GetbyPath(string path)
    {
        if (thisTransform.Find(path)!=null)
        {
            return thisTransform.Find(path).gameObject;
        }
        else 
        {
            // When the path does not resolve under this panel, the method logs an error and
            // returns null.
            Debug.LogError("can't find gameObject in :" +path);
           return null;
        }
    }
    protected GameObject GetbyPath(string path ,GameObject  GO)
    {
        
        if (GO.transform.Find(path) != null)
        {
            return GO.transform.Find(path).gameObject;
        }
        else
        {
            // This builds GO's full hierarchy path for the log. An object Item under Panel under
            // UI gives "UI/Panel/Item/", and the missing path follows after four underscores.
            Transform node = GO.transform;
            string TransName = "";
            while (node != null)
            {
                TransName = node.name + "/" + TransName;
                node = node.parent;
            }
            Debug.LogError("can't find gameObject in :" + TransName + "____" + path);
            return null;
        }
    }
    protected void ButtonEnable( GameObject bt, bool can)
    {
        // Disabling the BoxCollider stops clicks, and the black tint marks the button as
        // unavailable.
        bt.GetComponent<BoxCollider>().enabled=can;
        if (can)
        {
            bt.GetComponent<UISprite>().color = Color.white;
        }
        else 
        {
            bt.GetComponent<UISprite>().color = Color.black;
   
        }
    }
    protected void SetLabelText( GameObject go,string text)
    {
        go.GetComponent<UILabel>().text = text;
    }
    protected void SetLabelText(GameObject go, int num)
    {
        SetLabelText(go, num.ToString());
    }
    protected void SetLabelText(GameObject go, long num)
    {
        SetLabelText(go, num.ToString());
    }

    protected void SetSprite( GameObject go, string name)
    {
        go.GetComponent<UISprite>().spriteName = name;
    }

    protected void SetLocalPosition( GameObject go, Vector3 pos)
    {

        go.transform.localPosition = pos;
    }
    protected void NormalizeLocalScale( GameObject go)
    {

        go.transform.localScale = UnityEngine.Vector3.one;
    }
    protected void NormalizeTransform(UnityEngine.GameObject go)
    {
        go.transform.localScale = UnityEngine.Vector3.one;
        go.transform.localPosition = UnityEngine.Vector3.zero;
        go.transform.localEulerAngles = UnityEngine.Vector3.zero;
    }

    public void RegisterUIButtonClick(UnityEngine.GameObject sender, UIEventListener.VoidDelegate delgate)
    {
        UIEventListener.Get(sender).onClick+=delgate;
    }
    //抹除当前gameobje的所有兄弟
    public void DeleteBrothers( UnityEngine.GameObject obj)
    {
        // Siblings are gathered first and destroyed afterwards, because each DestroyImmediate
        // shrinks childCount and would shift the indices of a loop that destroyed as it went.
        rubbish.Clear();
        for (int i = 0; i < obj.transform.parent.childCount; i++)
        {
            UnityEngine.GameObject go = obj.transform.parent.GetChild(obj.transform.parent.childCount - 1 - i).gameObject;
            if (go != obj)
            {
                rubbish.Add(go);
            }
        }
        for (int i = 0; i < rubbish.Count; i++)
        {
            UnityEngine.GameObject.DestroyImmediate(rubbish[i]);
        }
    }


    //排序
    public void Bubble(ref List<UIHeroHead > heads)
    {
        // First, a bubble sort puts the highest fc first and stops after a pass with no swaps.
        // Then five backward passes move in-formation heads ahead of the others. Only adjacent
        // heads are swapped, so each group keeps its fc order: [N,F,N,F] becomes [F,N,F,N] after
        // pass one and [F,F,N,N] after pass two.
        UIHeroHead  temp; bool can;
        for (int i = heads.Count; i > 0; i--)
        {
            can = false;
            for (int j = 0; j < i - 1; j++)
            {
                if (heads[j].fc < heads[j + 1].fc)
                {
                    can = true;
                    temp = heads[j];
                    heads[j] = heads[j + 1];
                    heads[j + 1] = temp;
                }
            }
            if (!can) break;
        }

        for (int i = 0; i < 5; i++)
        {
            for (int j = heads.Count - 1; j > i; j--)
            {
                if (heads[j].inFormation && !heads[j - 1].inFormation)
                {
                    temp = heads[j];
                    heads[j] = heads[j - 1];
                    heads[j - 1] = temp;
                }
            }

        }

    }
}

public class UIHeroHead
{
    public int id;
    public string name;
    public string icon;
    public int level;
    public float hp;
    public int pos;
    public int fc;
    public int state;
    public string emoIcon;
    public int emoRestTime;
    public bool inFormation;
    public bool isDeading;
    public bool inThisPos;
}
