/*
 * Shows two tabbed text panels with OK and Cancel buttons, all found by fixed child paths and
 * labelled from the language table. Each toggle change reloads the panel text from a resource
 * chosen by which toggle is on, then resets its scroll view. OK sets the agreement flag, saves the
 * config file and closes the page; Cancel quits the application.
 */
using UnityEngine;

public class UI_Provision : UI_Logic
{
    Transform _tansform;
    UIToggle TG1;
    UIToggle TG2;

    UILabel LB;
    public override void InitializeUI()
    {
    }

    /// <summary>
    /// Wiring happens in Start; the paths below must match the prefab, or Find returns null and the
    /// GetComponent call throws.
    /// </summary>
    public void Start()
    {
        _tansform = transform;

        TG1 = _tansform.Find("Anchor_Center/TG_1").GetComponent<UIToggle>();
        TG2 = _tansform.Find("Anchor_Center/TG_2").GetComponent<UIToggle>();
        LB = _tansform.Find("Anchor_Center/Panel/LB").GetComponent<UILabel>();

        //OK
        GameObject BT_OK = _tansform.Find("Anchor_Center/BT_OK").gameObject;
        UIEventListener.Get(BT_OK).onClick += OnClickClose;

        //Cancel
        GameObject BT_Cancel = _tansform.Find("Anchor_Center/BT_Cancel").gameObject;
        UIEventListener.Get(BT_Cancel).onClick += OnClickCancel;
        


        BT_OK.GetComponentInChildren<UILabel>().text = Language.Instance.GetWord(1004703);
        BT_Cancel.GetComponentInChildren<UILabel>().text = Language.Instance.GetWord(1004704);

        TG1.transform.Find("Label").GetComponent<UILabel>().text = Language.Instance.GetWord(1004701);
        TG2.transform.Find("Label").GetComponent<UILabel>().text = Language.Instance.GetWord(1004702);


        // Both toggles share one handler, which decides the active tab only from TG1.value.
        EventDelegate.Add(TG1.onChange, OnChange);
        EventDelegate.Add(TG2.onChange, OnChange);

        // Set after OnChange is added, so the first tab's text loads at once.
        TG1.value = true;

    }

    void OnChange()
    {
        // The unselected tab's label is shifted down 6 units while the selected one sits at zero.
        Vector3 localPos = new Vector3(0, -6, 0);
        TextAsset ta;
        if (TG1.value)
        {
            TG1.transform.Find("Label").localPosition = Vector3.zero;
            TG2.transform.Find("Label").localPosition = localPos;

            ta = Resources.Load("Provision/TW/1") as TextAsset;
        }
        else
        {
            TG2.transform.Find("Label").localPosition = Vector3.zero;
            TG1.transform.Find("Label").localPosition = localPos;

            ta = Resources.Load("Provision/TW/2") as TextAsset;
        }

        // If the resource is missing, the as cast yields null and reading text throws.
        LB.text = ta.text;
        // LB's parent must carry a UIScrollView; resetting its position shows the new text from
        // its start.
        LB.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Onclick close
    /// </summary>
    /// <param name="go"></param>
    void OnClickClose(GameObject go)
    {
        // The flag is written to the config file right away so the agreement is kept.
        GameDefine.PushSetting_Agreement = true;
        GameDefine.WriteConfigFile();

        Close();
    }

    /// <summary>
    /// Onclick cancel
    /// </summary>
    /// <param name="go"></param>
    void OnClickCancel(GameObject go)
    {
        Application.Quit();
    }
}
