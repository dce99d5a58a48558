/*
 * Drives an achievement panel with two frames that ShowDetail swaps between: an overview with a
 * morale progress bar and one tile per group, and a detail view with a level column and an item
 * list for one group. InitProgreesBar must run before SetVal, because SetVal reads the thresholds
 * it stores. SetMain builds the group tiles and SetGroupDetail builds the detail view. FreshMain
 * and FreshGroupDetail later update the objects those built, finding them by the id or level
 * number written into each GameObject name. Each grid keeps its template as child 0, and clones
 * are reused at child indices 1 and up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SPUI_Achievement : SPUI_Panel {

    public GameObject BT_Close { get; private set; }
    GameObject FR_All;
    public GameObject FR_Detail { get; private set; }
    Transform PB_CG, PB_Thumb;
    UILabel LB_Crltucal, LB_Morale, LB_Completion,
            LB_D_Morale, LB_D_Completion;
    GameObject PFB_GroupItem, PFB_LevelItem, PFB_Item;
    Transform EftNode;
    Transform Selected;
    public GameObject BT_Back { get; private set; }
    Transform EFT_Level, EFT_Item, EFT_Num, EFT_CanGetNow;
    /// <summary>
    /// Name given to the sweep effect clones that FreshLevelItems attaches to an item, so
    /// ShowLevelItems can find and hide them when that item is reused.
    /// </summary>
    readonly string EFT_SAOGUANG = "SAOGUANG";

    /// <summary>
    /// Caches every frame, template, label and effect object by path; the other methods assume all
    /// of these resolved. Only the back button is registered here; level and item clones get their
    /// click handlers when they are instantiated.
    /// </summary>
    protected override void InitializeSPUI() {
        BT_Close = GetbyPath("Anchor_Center/BT_Close");
        FR_All = GetbyPath("Anchor_Center/FR_All");
        FR_Detail = GetbyPath("Anchor_Center/FR_Detail");
        PFB_GroupItem = GetbyPath("FR/GD/Item", FR_All);
        PB_CG = transform.FindChild("Anchor_Center/FR_All/PB/SP_CG");
        PB_Thumb = transform.FindChild("Anchor_Center/FR_All/PB/Thumb");
        LB_Completion = transform.FindChild("Anchor_Center/FR_All/LB_Cpl").GetComponent<UILabel>();
        LB_Morale = transform.FindChild("Anchor_Center/FR_All/LB_Morale").GetComponent<UILabel>();
        LB_Crltucal = transform.FindChild("Anchor_Center/FR_All/LB_Critical").GetComponent<UILabel>();
        LB_D_Completion = GetbyPath("LB_Cpl", FR_Detail).GetComponent<UILabel>();
        LB_D_Morale = GetbyPath("LB_Morale", FR_Detail).GetComponent<UILabel>();
        PFB_LevelItem = GetbyPath("FR_Left/GD/Item", FR_Detail);
        PFB_Item = GetbyPath("FR/GD/Item", FR_Detail);
        BT_Back = GetbyPath("BT_Back", FR_Detail);
        RegisterUIButtonClick(BT_Back, ClickBack);
        Selected = transform.FindChild("Anchor_Center/FR_Detail/SP_Select");
        EFT_Level = GetbyPath("Anchor_Center/FR_Detail/T_UI_chengjiu_tubiao").transform;
        EFT_Item = GetbyPath("Anchor_Center/FR_Detail/T_UI_chengjiu_mianban").transform;
        EFT_Num = GetbyPath("Anchor_Center/FR_Detail/UI_chengjiu_shuzi").transform;
        EFT_CanGetNow = GetbyPath("Anchor_Center/FR_Detail/EFT_CanGet").transform;
        EftNode = GetbyPath("Anchor_Center/FR_Detail/EftNode").transform;
    }

    /// <summary>
    /// One marker on the progress bar: the morale total at that marker and the critical value shown
    /// beneath it.
    /// </summary>
    public class PBItem {
        public int morale;
        public float critucal;
    }

    /// <summary>
    /// Writes the upper and lower labels of the first 11 children of the bar's marker node, so
    /// items needs at least 11 entries. Keeps the list for SetVal.
    /// </summary>
    public void InitProgreesBar(List<PBItem> items) {
        pbItems = items;
        var pb = GetbyPath("Anchor_Center/FR_All/PB/PBItems").transform;
        for (int i = 0; i < 11; i++) {
            pb.GetChild(i).FindChild("U").GetComponent<UILabel>().text = items[i].morale + "";
            pb.GetChild(i).FindChild("D").GetComponent<UILabel>().text = items[i].critucal + "";
        }
    }

    List<PBItem> pbItems;
    // morale: 总士气和, critucal 会影响士气的影响因素, n 为当前完成的成就个数, d 成就数
    public void SetVal(int morale, float critucal, int n, int d) {
        // Walks the ascending thresholds to the first one above morale and interpolates between it
        // and the previous one. Each of the Count-1 segments covers an equal share of the bar.
        // With 11 thresholds 0,100,…,1000 and morale 150: i=2, index=1, val = 0.1 × (1 + 50/100) =
        // 0.15.
        int index;
        float val = 0;
        bool breakLoop = true;
        for (int i = 0; i < pbItems.Count; i++) {
            if (pbItems[i].morale > morale) {
                index = i - 1;
                if (i < pbItems.Count)
                    val = 1.0f / (pbItems.Count - 1) * (index + (float)(morale - pbItems[index].morale) / (pbItems[i].morale - pbItems[index].morale));
                breakLoop = false;
                break;
            }
        }
        // No threshold exceeded morale, so the bar is full.
        if (breakLoop) {
            val = 1;
        }
        // Fill width runs from 2 to 512 px and the thumb's x from −257 to 257. For val 0.15, the
        // width is (int)78.5 = 78 and the thumb x is −257 + 77 = −180.
        PB_CG.transform.GetComponent<UISprite>().width = (int)(2 + 510 * val);
        PB_Thumb.transform.localPosition = new Vector2(-257 + (int)(514 * val), -207);
        LB_Completion.text = string.Format(Language.Instance.GetWord(1001708), n, d);
        LB_Crltucal.text = string.Format(Language.Instance.GetWord(1001707), critucal);
        LB_Morale.text = string.Format(Language.Instance.GetWord(1001706), morale);
    }

    public class GroupItem {
        public string name;
        public int id;
        public int morale;
        public int level;
        public string icon;
        public bool hasNew;
        public bool isLimit;
    }

    /// <summary>
    /// Clones the group template once per group, under the same grid and at the same scale. Each
    /// clone is named by group id, which FreshMain needs to find it later. Returns the clones,
    /// presumably so the caller can attach click handlers.
    /// </summary>
    public List<GameObject> SetMain(List<GroupItem> groups, int newIndex) {
        var objs = new List<GameObject>();
        for (int i = 0; i < groups.Count; i++) {
            var g = Object.Instantiate<GameObject>(PFB_GroupItem);
            g.transform.parent = PFB_GroupItem.transform.parent;
            g.transform.localScale = PFB_GroupItem.transform.localScale;

            g.transform.FindChild("New").gameObject.SetActive(groups[i].hasNew);
            // A group with no level reached shows its first-level icon at half alpha (128).
            // Otherwise the icon name is the base name followed by the level number, e.g. "icon3".
            if (groups[i].level == 0) {
                g.transform.FindChild("SP_Icon").GetComponent<UISprite>().spriteName = groups[i].icon + "1";
                g.transform.FindChild("SP_Icon").GetComponent<UISprite>().color = new Color32(255, 255, 255, 128);
            } else {
                g.transform.FindChild("SP_Icon").GetComponent<UISprite>().spriteName = groups[i].icon + groups[i].level;
            }

            g.transform.FindChild("LB_Name").GetComponent<UILabel>().text = groups[i].name;
            // Limited groups hide the morale label entirely instead of showing a value.
            if (groups[i].isLimit) {
                g.transform.FindChild("LB_Morale").gameObject.SetActive(false);
            } else {
                g.transform.FindChild("LB_Morale").GetComponent<UILabel>().text = string.Format(Language.Instance.GetWord(1001706), groups[i].morale);
            }

            g.name = groups[i].id.ToString();
            g.SetActive(true);
            objs.Add(g);
        }
        // Centering is deferred to a coroutine; see SetMainPanlValueBar.
        StartCoroutine(SetMainPanlValueBar(newIndex));
        return objs;
    }

    public class GroupDetail {
        public int level;
        public int morale;
        public int allNum;
        public int cmpNum;
        public Dictionary<int, LevelItem> levels = new Dictionary<int, LevelItem>();
    }

    public class LevelItem {
        public bool hasNew;
        public int level;
        public string icon;
        public int morale;
        public int extraMorale;
        public List<Item> items = new List<Item>();
    }

    public class Item {
        public string Desc;
        public string Name;
        public int morale;
        public int id;
        public bool hasGet;
        public bool isOpen;
        public int compeleteNum;
        public int allNum;
    }

    /// <summary>
    /// The data shown in the detail frame. FreshGroupDetail compares the incoming level against it
    /// before replacing it, and ShowLevelItems and FreshLevelItems read items from it.
    /// </summary>
    public GroupDetail CurrentGoup;
    /// <summary>
    /// Builds the level column for a group, then shows one level's items. levels must be keyed
    /// 1..Count, because entry i+1 is read for loop index i.
    /// </summary>
    public void SetGroupDetail(GroupDetail group) {
        ShowDetail(true);

        CurrentGoup = null;
        CurrentGoup = group;
        LB_D_Completion.text = string.Format(Language.Instance.GetWord(1001708), group.cmpNum, group.allNum);

        // set level item
        Selected.transform.parent = transform;
        bool hasInit = false;
        bool hasNewLevel = false;
        int I = 1;
        for (int i = 0; i < group.levels.Count; i++) {
            GameObject g = null;
            // ! 确保第一个是模本
            if (PFB_LevelItem.transform.parent.childCount - 1 > i) {
                g = PFB_LevelItem.transform.parent.GetChild(i + 1).gameObject;
            } else {
                g = Object.Instantiate<GameObject>(PFB_LevelItem);
                g.transform.parent = PFB_LevelItem.transform.parent;
                g.transform.localScale = PFB_LevelItem.transform.localScale;
                g.SetActive(true);
                RegisterUIButtonClick(g, ClickLevelItem);
            }
            g.transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().spriteName = group.levels[i + 1].icon;
            // The name holds the level number; ClickLevelItem and FreshGroupDetail rely on it.
            g.name = (i + 1).ToString();
            // Levels above the group's reached level are drawn at half alpha.
            if (i + 1 > group.level) {
                g.transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().color = new Color32(255, 255, 255, 128);
            } else {
                g.transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().color = Color.white;
            }

            hasNewLevel = group.levels[i + 1].hasNew;
            g.transform.FindChild("New").gameObject.SetActive(hasNewLevel);
            if (hasNewLevel && !hasInit) {
                I = i + 1;
                hasInit = true;
            }
        }

        StartCoroutine(SetLevelPanlValueBar(I));

        // Removes children past index Count, so exactly Count clones remain after the template.
        // DestroyImmediate keeps childCount accurate for SetLevelItemPos and ShowLevelItems in
        // this same call.
        if (PFB_LevelItem.transform.parent.childCount - 1 > group.levels.Count) {
            for (int i = PFB_LevelItem.transform.parent.childCount - 1; i > group.levels.Count; i--) {
                Object.DestroyImmediate(PFB_LevelItem.transform.parent.GetChild(i).gameObject);
            }
        }
        PFB_LevelItem.transform.parent.GetComponent<UIGrid>().Reposition();
        PFB_Item.transform.parent.parent.GetComponent<UIScrollView>().verticalScrollBar.value = 0;

        SetLevelItemPos(group.level);
        // With no new level, this opens the level after the reached one. If every level is reached
        // (e.g. 5 of 5), level 6 is not below childCount 6, so ShowLevelItems falls back to level
        // 1.
        if (hasInit) {
            ShowLevelItems(I);
        } else {
            ShowLevelItems(CurrentGoup.level + 1);
        }
    }

    int currentLv;
    /// <summary>
    /// go.name is the level number set in SetGroupDetail. Clicking the level already shown does
    /// nothing.
    /// </summary>
    void ClickLevelItem(GameObject go) {
        int lv = int.Parse(go.name);
        if (lv == currentLv) return;
        ShowLevelItems(lv);
    }

    public MGameObject EftShanShou;
    /// <summary>
    /// Fills the item list for one level, reusing item children by position and cloning when there
    /// are too few. It first clears any floating numbers left under EftNode. An out-of-range level
    /// falls back to level 1, and that level is recorded in currentLv for FreshGroupDetail.
    /// </summary>
    void ShowLevelItems(int level) {
        foreach (Transform t in EftNode) {
            Object.DestroyImmediate(t.gameObject);
        }
        var select = level < PFB_LevelItem.transform.parent.childCount ? PFB_LevelItem.transform.parent.GetChild(level) : null;
        if (select == null) {
            level = 1;
            select = PFB_LevelItem.transform.parent.GetChild(level);
        }
        currentLv = level;
        Selected.transform.parent = select;
        Selected.transform.localPosition = Vector3.zero;
        Selected.transform.localScale = Vector3.one;

        // The extra-morale label is shown only for a positive bonus, and is greyed out (alpha 72)
        // while the level is not yet reached.
        if (CurrentGoup.levels[level].extraMorale <= 0) {
            LB_D_Morale.gameObject.SetActive(false);
        } else {
            LB_D_Morale.gameObject.SetActive(true);
            if (CurrentGoup.level < level) {
                LB_D_Morale.color = new Color32(0, 0, 0, 72);
            } else {
                LB_D_Morale.color = Color.black;
            }
            LB_D_Morale.text = string.Format(Language.Instance.GetWord(1001704), CurrentGoup.levels[level].extraMorale);
        }

        // Sorting here fixes the on-screen order, since items are assigned to children in list
        // order.
        SortItems(ref CurrentGoup.levels[level].items);
        int j = 0;
        Transform EFT_SaoGuang = null;
        foreach (var i in CurrentGoup.levels[level].items) {
            GameObject g = null;
            // ! 确保第一个是模本
            if (PFB_Item.transform.parent.childCount - 1 > j) {
                g = PFB_Item.transform.parent.GetChild(j + 1).gameObject;
                // Hides a sweep effect still running on a reused child; new clones come from the
                // template and carry none.
                EFT_SaoGuang = g.transform.FindChild(EFT_SAOGUANG);
                if (EFT_SaoGuang != null) {
                    EFT_SaoGuang.gameObject.SetActive(false);
                }
            } else {
                g = Object.Instantiate<GameObject>(PFB_Item);
                g.transform.parent = PFB_Item.transform.parent;
                g.transform.localScale = PFB_Item.transform.localScale;
                g.SetActive(true);
                RegisterUIButtonClick(g, ClickItem);
            }
            j++;
            g.transform.FindChild("Check").gameObject.SetActive(i.hasGet);
            // Any "can claim" effect is removed and re-created only when the item is complete and
            // unclaimed, so switching levels never leaves a stale one. Object.Destroy takes effect
            // at the end of the frame.
            var eft = g.transform.FindChild("EFT_CanGet");
            if (eft != null) {
                Object.Destroy(eft.gameObject);
            }
            if (i.isOpen) {
                if (i.compeleteNum >= i.allNum) {
                    if (i.hasGet) {
                        g.GetComponent<UISprite>().spriteName = "cj-chengjiu1";
                    } else {
                        g.GetComponent<UISprite>().spriteName = "cj-chengjiu2";
                        eft = Object.Instantiate<Transform>(EFT_CanGetNow);
                        eft.transform.parent = g.transform;
                        eft.transform.localPosition = Vector3.zero;
                        eft.transform.localScale = Vector3.one;
                        eft.gameObject.SetActive(true);
                        eft.name = "EFT_CanGet";
                    }
                } else {
                    g.GetComponent<UISprite>().spriteName = "cj-chengjiu2";
                }

                g.transform.FindChild("LB_Name").GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
                g.transform.FindChild("LB_Name").GetComponent<UILabel>().text = i.Desc;
                if (i.morale <= 0) {
                    g.transform.FindChild("LB_Morale").GetComponent<UILabel>().text = i.Name;
                } else {
                    g.transform.FindChild("LB_Morale").GetComponent<UILabel>().text = string.Format(Language.Instance.GetWord(1001706), i.morale);
                }

                g.transform.FindChild("LB_Cpl").GetComponent<UILabel>().text = string.Format(Language.Instance.GetWord(1001708), i.compeleteNum, i.allNum);
            } else {
                g.GetComponent<UISprite>().spriteName = "cj-chengjiu2";
                g.transform.FindChild("LB_Name").GetComponent<UILabel>().alignment = NGUIText.Alignment.Center;
                g.transform.FindChild("LB_Name").GetComponent<UILabel>().text = Language.Instance.GetWord(1001709);
                if (i.morale <= 0) {
                    g.transform.FindChild("LB_Morale").GetComponent<UILabel>().text = i.Name;
                } else {
                    g.transform.FindChild("LB_Morale").GetComponent<UILabel>().text = string.Format(Language.Instance.GetWord(1001706), "?");
                }

                g.transform.FindChild("LB_Cpl").GetComponent<UILabel>().text = string.Format(Language.Instance.GetWord(1001708), "?", "?");
            }

            // Named by item id so FreshLevelItems can find this child again.
            g.name = i.id.ToString();
        }

        // clear the redundant
        if (PFB_Item.transform.parent.childCount - 1 > CurrentGoup.levels[level].items.Count) {
            for (int i = PFB_Item.transform.parent.childCount - 1; i > CurrentGoup.levels[level].items.Count; i--) {
                Object.DestroyImmediate(PFB_Item.transform.parent.GetChild(i).gameObject);
            }
        }
        // Stops any running spring motion on the scroll view before the grid is re-laid out and
        // scrolled to the top.
        PFB_Item.transform.parent.parent.GetComponent<SpringPanel>().enabled = false;
        PFB_Item.transform.parent.GetComponent<UIGrid>().repositionNow = true;
        PFB_Item.transform.parent.parent.GetComponent<UIScrollView>().verticalScrollBar.value = 0;
    }

    /// <summary>
    /// Updates tiles that SetMain created; each group id must match an existing child name or the
    /// lookup has nothing to act on. Unlike SetMain, this resets the icon color to white for
    /// reached levels, uses alpha 153 for unreached ones, and never hides the morale label.
    /// </summary>
    public void FreshMain(List<GroupItem> groups, int newIndex) {
        foreach (var i in groups) {
            var go = PFB_GroupItem.transform.parent.FindChild(i.id.ToString()).gameObject;

            go.transform.FindChild("New").gameObject.SetActive(i.hasNew);
            go.transform.FindChild("LB_Morale").GetComponent<UILabel>().text = string.Format(Language.Instance.GetWord(1001706), i.morale);
            if (i.level == 0) {
                go.transform.FindChild("SP_Icon").GetComponent<UISprite>().spriteName = i.icon + "1";
                go.transform.FindChild("SP_Icon").GetComponent<UISprite>().color = new Color32(255, 255, 255, 153);
            } else {
                go.transform.FindChild("SP_Icon").GetComponent<UISprite>().spriteName = i.icon + i.level;
                go.transform.FindChild("SP_Icon").GetComponent<UISprite>().color = Color.white;
            }
        }
    }

    /// <summary>
    /// Skips centering for index 1 or less. It waits one frame so freshly cloned children have been
    /// laid out before centering on them.
    /// </summary>
    IEnumerator SetMainPanlValueBar(int index) {
        if (index <= 1) yield break;
        yield return null;
        PFB_GroupItem.transform.parent.GetComponent<UICenterOnChild>().CenterOn(index);
    }

    /// <summary>
    /// Does nothing unless the detail frame is visible. It assumes the level children built by
    /// SetGroupDetail are still there, one per level, at indices 1..Count.
    /// </summary>
    public void FreshGroupDetail(GroupDetail group) {
        if (!FR_Detail.activeInHierarchy) return;
        LB_D_Completion.text = string.Format(Language.Instance.GetWord(1001708), group.cmpNum, group.allNum);

        bool hasNewLevel = false;
        for (int i = 0; i < group.levels.Count; i++) {
            var g = PFB_LevelItem.transform.parent.GetChild(i + 1).gameObject;
            if (i + 1 > group.level) {
                g.transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().color = new Color32(255, 255, 255, 128);
            } else {
                g.transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().color = Color.white;
            }
            hasNewLevel = group.levels[i + 1].hasNew;
            g.transform.FindChild("New").gameObject.SetActive(hasNewLevel);

        }


        // Compares against the stored group before it is replaced below. When the reached level
        // changes, the column scrolls to it. Scrolling is locked while the level effect plays at
        // that item; toggling the effect off and on restarts it.
        if (CurrentGoup.level != group.level) {
            SetLevelItemPos(group.level);
            PFB_LevelItem.transform.parent.parent.GetComponent<UIScrollView>().enabled = false;
            EFT_Level.gameObject.SetActive(false);
            EFT_Level.position = PFB_LevelItem.transform.parent.FindChild(group.level.ToString()).position;
            EFT_Level.gameObject.SetActive(true);

            StartCoroutine(EnabaleLeftSV());
        }

        CurrentGoup = group;
        // Refreshes the items of whichever level the user is viewing, not necessarily the newly
        // reached one.
        FreshLevelItems(currentLv);
    }

    IEnumerator SetLevelPanlValueBar(int index) {
        if (index <= 1) yield break;
        yield return null;
        PFB_LevelItem.transform.parent.GetComponent<UICenterOnChild>().CenterOn(index);
    }

    /// <summary>
    /// Re-enables the level column's scrolling and hides the level effect after 2.2 s, the time
    /// allowed for that effect.
    /// </summary>
    IEnumerator EnabaleLeftSV () {
        yield return new WaitForSeconds(2.2f);
        PFB_LevelItem.transform.parent.parent.GetComponent<UIScrollView>().enabled = true;
        EFT_Level.gameObject.SetActive(false);
    }

    /// <summary>
    /// Maps a level to a scroll fraction. childCount includes the template, so span is the level
    /// count minus 2. With 6 levels (7 children), span is 4 and level 3 gives 0.5, plus the fixed
    /// offset. When span ≤ 0, the fraction is 0.
    /// </summary>
    void SetLevelItemPos (int level) {
        int span = PFB_LevelItem.transform.parent.childCount - 3;
        float val = span > 0 ? Mathf.Clamp01((float)(level - 1) / span) : 0f;
            PFB_LevelItem.transform.parent.parent.GetComponent<UIScrollView>().ResetPosition();
            PFB_LevelItem.transform.parent.parent.GetComponent<UIScrollView>().verticalScrollBar.value = val + 0.02904506f;
    }

    /// <summary>
    /// Updates the items already shown for a level without rebuilding them. Children are found by
    /// item id, so their on-screen order stays as ShowLevelItems left it, even though the list is
    /// re-sorted here.
    /// </summary>
    void FreshLevelItems(int level) {
        if (CurrentGoup.level < level) {
            LB_D_Morale.color = new Color32(0, 0, 0, 72);
        } else {
            LB_D_Morale.color = Color.black;
        }

        SortItems(ref CurrentGoup.levels[level].items);
        foreach (var i in CurrentGoup.levels[level].items) {
            var g = PFB_Item.transform.parent.FindChild(i.id.ToString()).gameObject;

            // An item counts as newly claimed when its check mark is still hidden but hasGet is
            // now true. This test must run before the check mark is updated below. It plays a
            // sweep effect on the item for 3 s and a floating morale number at its position,
            // parented to EftNode, for 4 s.
            if (!g.transform.FindChild("Check").gameObject.activeInHierarchy && i.hasGet) {
                var eft = Object.Instantiate<GameObject>(EFT_Item.gameObject);
                eft.name = EFT_SAOGUANG;
                eft.transform.parent = g.transform;
                eft.transform.localPosition = Vector3.zero;
                eft.transform.localScale = Vector3.one;
                eft.SetActive(true);
                Object.Destroy(eft, 3);

                var num = Object.Instantiate<GameObject>(EFT_Num.gameObject);
                num.transform.parent = EftNode;
                num.transform.position = g.transform.position;
                num.transform.localScale = Vector3.one;
                num.SetActive(true);
                num.transform.FindChild("r/LB_Name (2)").gameObject.GetComponent<UILabel>().text = i.morale + "";
                Object.Destroy(num, 4);
            }

            var eftNode = g.transform.FindChild("EFT_CanGet");

            g.transform.FindChild("Check").gameObject.SetActive(i.hasGet);
            if (i.isOpen) {
                if (i.compeleteNum >= i.allNum) {
                    if (i.hasGet) {
                        g.GetComponent<UISprite>().spriteName = "cj-chengjiu1";
                        if (eftNode != null) {
                            Object.Destroy(eftNode.gameObject);
                        }
                    } else {
                        // The "can claim" effect is created only if missing, so repeated refreshes
                        // don't stack copies. It is removed once the item is claimed, incomplete
                        // or locked.
                        if (eftNode == null) {
                            eftNode = Object.Instantiate<Transform>(EFT_CanGetNow);
                            eftNode.transform.parent = g.transform;
                            eftNode.transform.localPosition = Vector3.zero;
                            eftNode.transform.localScale = Vector3.one;
                            eftNode.gameObject.SetActive(true);
                            eftNode.name = "EFT_CanGet";
                        }
                    }
                } else {
                    g.GetComponent<UISprite>().spriteName = "cj-chengjiu2";
                    if (eftNode != null) {
                        Object.Destroy(eftNode.gameObject);
                    }
                }

                g.transform.FindChild("LB_Name").GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
                g.transform.FindChild("LB_Name").GetComponent<UILabel>().text = i.Desc;
                if (i.morale <= 0) {
                    g.transform.FindChild("LB_Morale").GetComponent<UILabel>().text = i.Name;
                } else {
                    g.transform.FindChild("LB_Morale").GetComponent<UILabel>().text = string.Format(Language.Instance.GetWord(1001706), i.morale);
                }

                g.transform.FindChild("LB_Cpl").GetComponent<UILabel>().text = string.Format(Language.Instance.GetWord(1001708), i.compeleteNum, i.allNum);
            } else {
                if (eftNode != null) {
                    Object.Destroy(eftNode.gameObject);
                }
                g.GetComponent<UISprite>().spriteName = "cj-chengjiu2";
                g.transform.FindChild("LB_Name").GetComponent<UILabel>().alignment = NGUIText.Alignment.Center;
                g.transform.FindChild("LB_Name").GetComponent<UILabel>().text = "THE ACHIEVEMET IS LOCKED";
                if (i.morale <= 0) {
                    g.transform.FindChild("LB_Morale").GetComponent<UILabel>().text = i.Name;
                } else {
                    g.transform.FindChild("LB_Morale").GetComponent<UILabel>().text = string.Format(Language.Instance.GetWord(1001706), "?");
                }

                g.transform.FindChild("LB_Cpl").GetComponent<UILabel>().text = string.Format(Language.Instance.GetWord(1001708), "?", "?");
            }
        }
    }

    /// <summary>
    /// Shows exactly one of the two frames.
    /// </summary>
    void ShowDetail (bool show) {
        FR_All.SetActive(!show);
        FR_Detail.SetActive(show);
    }

    public UIEventListener.VoidDelegate OnClickItem;
    /// <summary>
    /// Forwards item clicks to the owner; OnClickItem must be assigned first. go.name carries the
    /// item id.
    /// </summary>
    void ClickItem (GameObject go) {
        OnClickItem(go);
    }

    /// <summary>
    /// Clears floating numbers before returning to the overview, since they live outside the hidden
    /// frame's items.
    /// </summary>
    void ClickBack (GameObject go) {
        foreach (Transform t in EftNode) {
            Object.DestroyImmediate(t.gameObject);
        }
        ShowDetail(false);
    }

    /// <summary>
    /// Three bubble passes sort the list in place. Each pass only swaps strictly out-of-order
    /// neighbours, so it keeps earlier orderings as tie-breakers. The result: unclaimed before
    /// claimed, then open before locked, then complete before incomplete. Example: A (complete,
    /// claimed), B (incomplete), C (complete, unclaimed) becomes A,C,B after the first pass and
    /// C,B,A after the last.
    /// </summary>
    public void SortItems (ref List<Item> items) {
        Item swap;
        for (int i = items.Count; i > 0; i--) {
            for (int j = 0; j < i - 1; j++) {
                if (items[j].compeleteNum != items[j].allNum && items[j + 1].compeleteNum == items[j + 1].allNum) {
                    swap = items[j];
                    items[j] = items[j + 1];
                    items[j + 1] = swap;
                }
            }
        }
        for (int i = items.Count; i > 0; i--) {
            for (int j = 0; j < i - 1; j++) {
                if (!items[j].isOpen && items[j + 1].isOpen) {
                    swap = items[j];
                    items[j] = items[j + 1];
                    items[j + 1] = swap;
                }
            }
        }
        for (int i = items.Count; i > 0; i--) {
            for (int j = 0; j < i - 1; j++) {
                if (items[j].hasGet && !items[j + 1].hasGet) {
                    swap = items[j];
                    items[j] = items[j + 1];
                    items[j + 1] = swap;
                }
            }
        }
    }
}
