/*
 * Forwards message, tip and mask requests to the SPUI_Message component on the same object and
 * adds a short highlight effect. CreatLightPoint clones the "Anchor_Center/Light" child at a
 * target widget, destroys the clone after one second and starts a coroutine that closes the mask
 * 0.67 seconds later. Closing the mask through ShowMask(false) also clears CloseMaskByHand.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_Message : UI_Logic
{
    private SPUI_Message spui;
    public GameObject lightPfb;
    
    /// <summary>
    /// Caches spui here; CloseMaskByHand reads it, so InitializeUI must run before that property is
    /// used.
    /// </summary>
    public override void InitializeUI ()
    {
        NeedBlurEffect = false;
        AwaysExits = true;
        spui = gameObject.GetComponent<SPUI_Message> ();
    }
	
    public void CreatMessageLabel (string str)
    {
        gameObject.GetComponent<SPUI_Message> ().ShowMessageLabel (str);
    }

    public void CreatTips (string str, Vector3 pos, int depth = 0)
    {
        gameObject.GetComponent<SPUI_Message> ().SetTipC (str, pos, depth);
    }
    
    public void HideTips ()
    {
        gameObject.GetComponent<SPUI_Message> ().HideTip ();
    }
    
    public void ShowMask (bool show)
    {
        gameObject.GetComponent<SPUI_Message> ().MaskEnable (show);
        if (!show)
        {
            CloseMaskByHand = false;
        }
    }

    /// <summary>
    /// Passes straight through to the SPUI_Message flag.
    /// </summary>
    public bool CloseMaskByHand
    {
        get{ return spui.CloseMaskByHand;}
        set{ spui.CloseMaskByHand = value;}
    }
    
    IEnumerator HideMask ()
    {
        yield return new WaitForSeconds (0.67f);
        ShowMask (false);
    }
    
    public void CreatLightPoint (UIWidget target)
    {
        GameObject bg = transform.FindChild ("Anchor_Center/Light").gameObject;
        // lightPfb holds only the latest clone; each earlier clone still goes away on its own
        // one-second timer.
        lightPfb = GameObject.Instantiate (bg) as GameObject;
        lightPfb.transform.parent = bg.transform.parent;
        lightPfb.transform.localScale = Vector3.one;
        lightPfb.transform.position = target.transform.position;
        // The world position is set first, then shifted 0.5 along the parent's local x axis.
        lightPfb.transform.localPosition += new Vector3 (0.5f, 0f, 0f);
        lightPfb.SetActive (true);
        GameObject.Destroy (lightPfb, 1.0f);
        StartCoroutine (HideMask ());
    }
    
    public void CanClick (bool can)
    {
        // The mask object is active when clicks are blocked, so its state is the inverse of can.
        transform.FindChild ("Anchor_Center/FR_MaskTrans").gameObject.SetActive (!can);
    }
}
