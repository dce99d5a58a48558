/*
 * Sets the message box background skin, then forwards the buttons, labels and text to
 * SPUI_MessageBox. The SPUI close callback asks the UI manager to delete this UI. The overloads
 * differ in how many buttons they fill and whether fixed label words are used.
 */
using UnityEngine;

public class UI_MessageBox : UI_Logic
{

    private SPUI_MessageBox spui;
    /// <summary>
    /// Starts at -1 so the first SetSkin call always sets the backgrounds, whatever skin is
    /// requested.
    /// </summary>
    private int skin=-1;

    public override void InitializeUI ()
    {
        AwaysExits = true;
        spui = gameObject.GetComponent<SPUI_MessageBox> ();
        spui.CloseMB = () =>
        {
            Globals.MUIManager.DeleteUI<UI_MessageBox>();
        };
    }

    //fbtLb first bt lable
    public void CreatMessageBox (UIEventListener.VoidDelegate fbtEvt, string fbtLb, string messge, int skin = 0)
    {
        SetSkin (skin);
        spui.ShowMessageBox (fbtEvt, fbtLb, messge);
    }

    //fbtLb first bt lable
    public void CreatMessageBoxNoClose (UIEventListener.VoidDelegate fbtEvt, string fbtLb, string messge, int skin = 0)
    {
        SetSkin (skin);
        spui.ShowMessageBoxNOClose (fbtEvt, fbtLb, messge);
    }

    //for short
    public void CreatMessageBoxSureDo (UIEventListener.VoidDelegate secbtEvt, string messge, int skin = 0)
    {
        SetSkin (skin);
        spui.ShowMessageBox (null, Language.Instance.GetWord (1000002), secbtEvt, Language.Instance.GetWord (1000001), messge);
    }
    
    /// <summary>
    /// Note the order: secbtEvt comes first in the signature but is passed to ShowMessageBox as the
    /// second button pair.
    /// </summary>
    public void CreatMessageBox (UIEventListener.VoidDelegate secbtEvt, UIEventListener.VoidDelegate firstbtEvt, string messge, int skin = 0)
    {
        SetSkin (skin);
        spui.ShowMessageBox (firstbtEvt, Language.Instance.GetWord (1000002), secbtEvt, Language.Instance.GetWord (1000001), messge);
    }
    
    public void CreatMessageBox (UIEventListener.VoidDelegate secbtEvt, UIEventListener.VoidDelegate firstbtEvt, string fbtStr, string secbtStr, string messge, int skin = 0)
    {
        SetSkin (skin);
        spui.ShowMessageBox (firstbtEvt, fbtStr, secbtEvt, secbtStr, messge);
    }

    /// <summary>
    /// Zero shows SP_BG and hides SP_BG2; any other value does the reverse. The cached skin skips
    /// the lookups on repeats, so SetSkin(0) twice does the work once. Going from 0 to 2 switches
    /// to SP_BG2 and stores 2.
    /// </summary>
    private void SetSkin (int sk)
    {
        if (sk == 0)
        {
            if (skin != sk)
            {
                transform.FindChild ("Anchor_Center/FR_MessageBox/SP_BG2").gameObject.SetActive (false);
                transform.FindChild ("Anchor_Center/FR_MessageBox/SP_BG").gameObject.SetActive (true);
                skin = sk;
            }
        } else
        {
            if (skin != sk)
            {
                transform.FindChild ("Anchor_Center/FR_MessageBox/SP_BG2").gameObject.SetActive (true);
                transform.FindChild ("Anchor_Center/FR_MessageBox/SP_BG").gameObject.SetActive (false);
                skin = sk;
            }
        }
    }
	
    /// <summary>
    /// Returns the box object that SPUI creates so the caller can attach its own handlers to it.
    /// </summary>
    public GameObject CreatMessageBox (string str)
    {
        return spui.ShowMessageBox (str);
    }
	
}
