/*
 * Front end for the story and guidance sequence: the guidance flow calls ShowText, ShowInputName,
 * ShowDrop, AddOption and ShowHero. Clicks on masks, options, the item close button or the hero
 * event advance it through NextGuidance. Tapping the text first completes the typewriter and only
 * then advances. Name entry is validated by RegexName and sent to the server. When the server
 * confirms, the name is stored in player data and shown with the player's code and start date.
 */
using System;
using System.Collections.Generic;

public class UI_Drama : UI_Logic
{
    SPUI_Drama spui;
    ISubscriber ISetNameOK;
    string PlayerName;
    /// <summary>
    /// Holds the full text from the latest ShowText; ShowAll compares the label against it to tell
    /// whether typing has finished.
    /// </summary>
    string tempStr = string.Empty;
    public override void InitializeUI()
    {
        spui = GetComponent<SPUI_Drama>();
        UIEventListener.Get(spui.TR_Text.gameObject).onClick += ShowAll;
        UIEventListener.Get(spui.BT_Name.gameObject).onClick += CheckName;
        EventDelegate.Add(spui.IP_Name.onSubmit, CheckName2);
        UIEventListener.Get(spui.BT_NameMask.gameObject).onClick += NextStep;
        UIEventListener.Get(spui.BT_OptionsPFB.gameObject).onClick += NextStep;
        spui.showHeroOver += NextStep;
        UIEventListener.Get(spui.BT_ItemClose).onClick += NextStep;
    }

    public void NextStep(UnityEngine.GameObject go)
    {
        Globals.MGuidanceManager.NextGuidance();
    }

    void ShowAll(UnityEngine.GameObject go)
    {
        // Only lengths are compared: a shorter label means the typewriter is still running, so the
        // text is completed at once instead of advancing.
        if (spui.TR_Text.FindChild("LB_Text").GetComponent<UILabel>().text.Length != tempStr.Length)
        {
            Globals.MSoundManager.StopBGM2();
            spui.TR_Text.FindChild("LB_Text").GetComponent<TypewriterEffect>().enabled = false;
            spui.TR_Text.FindChild("LB_Text").GetComponent<UILabel>().text = tempStr;
        }
        else
        {
            NextStep(go);
        }
    }

    /// <summary>
    /// onSubmit gives no GameObject, so CheckName gets null, which is passed on to HideInput.
    /// </summary>
    void CheckName2()
    {
        CheckName(null);
    }
    void CheckName(UnityEngine.GameObject go)
    {
        if (RegexName(spui.IP_Name.value))
        {
            spui.HideInput(go);
            // Validation uses the raw input, but the value sent and stored is trimmed.
            PlayerName = spui.IP_Name.value.Trim();
            NetSender.Instance.OnSetName(PlayerName);

            // Subscribes after sending; SetNameOK unsubscribes on the first completion so the
            // handler runs once.
            ISetNameOK = EventManager.Subscribe(EventNames.LoginGame.CompelteSetName);
            ISetNameOK.Handler = SetNameOK;
        }
    }

    void SetNameOK(object[] args)
    {
        ISetNameOK.Unsubscribe();
        DateTime date = Globals.MTimeManager.ServerTimeToLocalTime(PlayerData.Instance.BasicData.StartGameDate);
        PlayerData.Instance.BasicData.Name = PlayerName;
        spui.ShowFullName(PlayerName, PlayerData.Instance.BasicData.Code, date);
    }

    /// <summary>
    /// No-argument overload used by the showHeroOver delegate.
    /// </summary>
    void NextStep()
    {
        Globals.MGuidanceManager.NextGuidance();
    }

    /// <summary>
    /// Rejects any listed control or punctuation character with message 1001502. Then it measures a
    /// weighted length where chars above 255 count 2 and others 1, and this must be 2 to 14. The
    /// length is taken from the input field's value rather than str. "ab" gives 2 and passes; eight
    /// chars above 255 give 16 and fail with 1001504.
    /// </summary>
    public bool RegexName(string str)
    {
        bool isLegal = true;
        char checkChar;
        foreach (char c in str)
        {

            checkChar = c;
            if (checkChar == '\n' || checkChar == '\t' || checkChar == '\v' || checkChar == '\r' || checkChar == '\\' ||
                checkChar == '[' || checkChar == ']' || checkChar == '\'' || checkChar == '"' || checkChar == '.' ||
                checkChar == '+' || checkChar == '-' || checkChar == '(' || checkChar == ')' || checkChar == '{' ||
                checkChar == '}' || checkChar == '/' || checkChar == '*')
            {
                isLegal = false;
                break;
            }
        }
        if (!isLegal)
        {
            Globals.MUIManager.CreatMessageLabel(1001502);
            return false;
        }

        int namelenth = 0;
        foreach (char c in spui.IP_Name.value)
        {
            if ((int)c > 255)
            {
                namelenth = namelenth + 2;
            }
            else
            {
                namelenth++;
            }
        }
        if (namelenth < 2)
        {
            Globals.MUIManager.CreatMessageLabel(1001503);
            return false;
        }
        if (namelenth > 14)
        {
            Globals.MUIManager.CreatMessageLabel(1001504);
            return false;
        }

        return true;
    }

    public void ShowText(string str, string texture)
    {
        tempStr = str;
        spui.ShowUIText(str, texture);

    }

    public void ShowInputName()
    {
        spui.ShowIPName();
    }

    public void ShowDrop(Dictionary<int, int> itemList)
    {
        // Entries with no item config are skipped silently.
        List<SPUI_Drama.Item> list = new List<SPUI_Drama.Item>();
        foreach (var it in itemList)
        {
            SPUI_Drama.Item item;
            item = new SPUI_Drama.Item();
            ItemConfig.ItemObject obj = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(it.Key);
            if (obj != null)
            {
                item.id = it.Key;
                item.name = obj.Name;
                item.icon = obj.Icon;
                item.count = it.Value;
                list.Add(item);
            }
        }

        spui.SetItems(list);
    }

    public UnityEngine.GameObject AddOption(string str, string id, string texture = "")
    {
        return spui.AddUIOption(str, id, texture);
    }

    public void ShowHero(Int32 id)
    {
        // The hero's effect config is found through the mercenary's MercenaryRes, and its ResName
        // is what gets shown.
        MercenaryConfig.MercenaryObject cfg = Globals.MDataTableManager.GetConfig<MercenaryConfig>().GetConfigElementByID(id);
        MercenaryEffectConfig.MercenaryEffectObject effect = Globals.MDataTableManager.GetConfig<MercenaryEffectConfig>().GetConfigElementByID(cfg.MercenaryRes);
        spui.ShowUIHero(cfg.Name, effect.ResName);
    }
}
