/*
 * Lists system notices newest first and marks them as read. SetMsgs sorts PlayerData's notice list
 * in place by descending Time and passes each title and content to SPUI_Notice. SetHasRead then
 * runs on that sorted list. It clears HasNewNotice, copies the leading notice IDs into
 * GameDefine.NoticeIDs, fills the rest with zero and writes the config file.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UI_Notice :UI_Logic
{
    private SPUI_Notice spui;
    
    public override void InitializeUI ()
    {
        spui = GetComponent<SPUI_Notice> ();
        
        UIEventListener.Get (spui.BT_Close).onClick += OnClickClose;
        
        SetMsgs();
        // Must follow SetMsgs so the IDs saved are those of the newest notices.
        SetHasRead();
    }
    
    private void SetHasRead()
    {
        PlayerData.Instance.HasNewNotice = false;
        // With three slots and two notices the stored array is [first ID, second ID, 0].
        for(int i=0; i< GameDefine.NoticeIDs.Length; i++){
            if(PlayerData.Instance.AllSystemNotice.Count > i){
                GameDefine.NoticeIDs[i] = PlayerData.Instance.AllSystemNotice[i].ID;
            } else {
                GameDefine.NoticeIDs[i] = 0;
            }
        }
        GameDefine.WriteConfigFile();
    }
    
    private void OnClickClose (GameObject go)
    {
        RetrunMain (go);
    }
    
    public void SetMsgs ()
    {
        List<SystemNoticeItem> items = PlayerData.Instance.AllSystemNotice;
        items.Sort ((A, B) =>
        {
            return B.Time.CompareTo (A.Time);
        });
        
        List<SPUI_Notice.NoticeItem> msg = new List<SPUI_Notice.NoticeItem> ();
        for(int i =0; i < items.Count; i++){
            SPUI_Notice.NoticeItem ni = new SPUI_Notice.NoticeItem ();
            ni.Name =  items[i].Title;
            ni.Content =  items[i].Content;
            
            msg.Add (ni);
        }
        
        spui.SetNotice (msg);
    }

}
