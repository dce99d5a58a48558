/*
 * Loads UI panels from Resources under UI/UIPerfab/ by their class name and parents them under a
 * persistent UI root. Each attached UI_Logic script is cached in existingUI under that name, so
 * later AddUI, GetUI and DeleteUI calls reuse or remove the same instance. Panels flagged
 * AwaysExits are only shown or hidden, never destroyed. Message boxes, tips, labels and the
 * loading overlay are thin wrappers over these panels, and tips, labels and click blocking depend
 * on the UI_Message panel added in Start. Update also quits on Escape or Menu and plays a button
 * sound for taps that barely move.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 管理GUI相关类
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake from the Camera child of the UI root.
    /// </summary>
    public UICamera uicamera { get; internal set; }

    public UICamera uicameraF { get; private set; }

    public UICamera uicameraMap { private get; set; }

    /// <summary>
    /// Static root instance, also published as Main.UIROOT; every panel created by AddUI is
    /// parented under it.
    /// </summary>
    private static GameObject uiRoot;

    public delegate void GUICallback<T>(T guiPage) where T : UI_Logic;

    private readonly string uiPfbPath = "UI/UIPerfab/";

    /// <summary>
    /// Tweeners registered through AddTweener, so that ClearAllTweener can kill them all together.
    /// </summary>
    private List<Tweener> allTweener = new List<Tweener>();

    /// <summary>
    /// Holds the tip coroutine from whichever of PressGameObj or PressSginGameObj ran last; a newer
    /// press overwrites it, so only that coroutine can be stopped on release.
    /// </summary>
    private Coroutine routine;

    /// <summary>
    /// Pending delayed hide of the loading overlay, stopped by every ShowUILoading call that gets
    /// past the fight check.
    /// </summary>
    private Coroutine hideLoading;

    /// <summary>
    /// Guards ShowLoading and HideLoading, so repeated show or repeated hide calls do nothing.
    /// </summary>
    private bool showingLoading = false;

    /// <summary>
    /// Screen position where the current click or touch began, compared on release to detect a tap.
    /// </summary>
    private Vector2 startPos;

    /// <summary>
    /// Keyed by typeof(T).ToString(), which is also the GameObject name AddUI gives each panel.
    /// </summary>
    private Dictionary<string, UI_Logic> existingUI = new Dictionary<string, UI_Logic>();

    public void AddTweener(Tweener twer)
    {
        allTweener.Add(twer);
    }

    public void ClearAllTweener()
    {
        // Null entries are skipped, and the list is emptied afterwards either way.
        foreach (Tweener t in allTweener)
        {
            if (null != t)
                t.Kill();
        }
        allTweener.Clear();
    }

    private void Awake()
    {
        // The root is kept across scene loads, so panels parented to it persist too.
        uiRoot = Instantiate(Resources.Load(this.uiPfbPath + "UI_Root")) as GameObject;
        Main.UIROOT = uiRoot;
        DontDestroyOnLoad(uiRoot);

        uicamera = uiRoot.transform.FindChild("Camera").GetComponent<UICamera>();
    }


    void Start()
    {
        // UI_Message must exist before CreatTips, HideTips, CreatMessageLabel or CanClickUI run,
        // since they call it without a null check.
        AddUI<UI_Message>();
    }

    /// <summary>
    /// 加载ui子面板，将与面板一起运作，事先Instantiate 一个隐藏的面板
    /// </summary>
    public void LoadChildrenPanel()
    {
        LoadPerfab<UI_Mercenary>();
    }

    /// <summary>
    /// 它将会加载perfab在场景，用来隐藏不可用的信息，这些面板的childPanel将在一起运行
    /// </summary>
    public void LoadPerfab<T>() where T : UI_Logic
    {
        var uiName = typeof(T).ToString();
        // The instance is deactivated and then destroyed, which Unity carries out at the end of
        // the frame, so no copy stays in the scene.
        GameObject obj = Instantiate(Resources.Load(this.uiPfbPath + uiName)) as GameObject;
        obj.SetActive(false);
        Destroy(obj);
    }

    /// <summary>
    /// 加载并添加相应的面板到界面
    /// </summary>
    public void AddUI<T>(GUICallback<T> callback = null) where T : UI_Logic
    {
        // An already cached panel is reused; only persistent ones are explicitly unhidden, while
        // others keep their current state.
        var script = GetUI<T>();
        bool isNew = false;
        if (null == script)
        {
            var uiName = typeof(T).ToString();
            GameObject gameobj = Instantiate(Resources.Load(this.uiPfbPath + uiName)) as GameObject;
            // When no GameObject is obtained, the method returns early and the callback is never
            // called.
            if (gameobj == null)
            {
                Debug.LogError("didn't find " + uiName + "'s perfab");
                return;
            }

            // Naming the object after the type lets DeleteUI(GameObject) find the cache entry by
            // the object's name.
            gameobj.name = uiName;
            gameobj.transform.parent = uiRoot.transform;
            gameobj.transform.localScale = Vector3.one;
            gameobj.transform.localPosition = Vector3.zero;

            script = gameobj.AddComponent<T>();
            script.InitializeUI();
            existingUI[uiName] = script;
            isNew = true;
        }
        else
        {
            if (script.AwaysExits)
                script.Hide(false);
        }

        // script.name is the GameObject name, here the type name. A freshly created UI_Drama gets
        // its callback 1.6 seconds later through BlurIn; every other panel, and any reused one,
        // gets it immediately.
        if (isNew && script.name == "UI_Drama")
            StartCoroutine(BlurIn<T>(callback, script));
        else if (null != callback)
            callback(script);
    }

    IEnumerator BlurIn<T>(GUICallback<T> callback = null, UI_Logic ui_logic = null) where T : UI_Logic
    {
        yield return new WaitForSeconds(1.6f);
        if (null != callback)
            callback((T)ui_logic);
    }

    public void OnlyDriveMap(bool yes)
    {
        // Has no effect until UI_Main has been added; its resource-point events are disabled while
        // yes is true.
        if (null != GetUI<UI_Main>())
        {
            GetUI<UI_Main>().EnableResPointEventOil(!yes);
        }
    }

    public T GetUI<T>() where T : UI_Logic
    {
        UI_Logic script = null;
        // The as T cast yields null if the cached script is not a T.
        if (existingUI.TryGetValue(typeof(T).ToString(), out script))
            return script as T;
        else
            return null;
    }

    public bool OnlyUIMain()
    {
        bool findmain = false;
        bool isall = true;
        // Returns true only when UI_Main is cached and active and every other cached panel is
        // persistent. For example, an active UI_Main with a persistent UI_Message gives true,
        // while adding a non-persistent UI_Shop gives false. An inactive UI_Main falls to the else
        // branch and counts as another panel.
        foreach (var ui in existingUI)
        {
            if (ui.Key == "UI_Main" && ui.Value.gameObject.activeInHierarchy)
                findmain = true;
            else if (!ui.Value.AwaysExits)
                isall = false;
        }
        if (findmain && isall)
            return true;

        return false;
    }

    /// <summary>
    /// 删除一个面板
    /// </summary>
    public void DeleteUI(GameObject uiObj)
    {
        DeleteUI(uiObj.name);
    }

    /// <summary>
    /// 删除一个面板
    /// </summary>
    public void DeleteUI<T>() where T : UI_Logic
    {
        DeleteUI(typeof(T).ToString());
    }

    /// <summary>
    /// 删除所有的面板
    /// </summary>
    public void DeleteAllUI()
    {
        // Keys are copied first because DeleteUI removes entries, and removing from a Dictionary
        // while enumerating it throws; persistent panels are not touched here at all.
        List<string> lists = new List<string>();
        foreach (var ui in existingUI)
        {
            if (!ui.Value.AwaysExits)
                lists.Add(ui.Key);
        }

        foreach (var ui in lists)
            DeleteUI(ui);
    }

    private void DeleteUI(string uiObj)
    {
        UI_Logic script = null;
        // Persistent panels are hidden and stay cached, while others are removed from the cache
        // and their GameObject destroyed; an unknown name does nothing.
        if (existingUI.TryGetValue(uiObj, out script))
        {
            //永久在的面板不删除(mianui 和messagebox)
            if (script.AwaysExits)
                script.Hide(true);
            else
            {
                existingUI.Remove(uiObj);
                if (script != null && script.gameObject != null)
                {
                    Destroy(script.gameObject);
                }
            }
        }
    }

    public void HideUI(GameObject obj, bool hide)
    {
        // NGUITools.SetActive takes the active state, so hide is inverted.
        NGUITools.SetActive(obj, !hide);
    }

    void Update()
    {
        // In Unity, Escape also reports the Android back button, so either key ends the
        // application.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
        {
            Application.Quit();
        }

        // The mouse position is recorded both for a mouse press and for the start of the first
        // touch.
        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            startPos = Input.mousePosition;
        }
        else if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                startPos = Input.GetTouch(0).position;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            // A release within 1 pixel of the press counts as a tap. Pressing at (100,200) and
            // releasing at (100.5,200) gives 0.5 and plays the sound; releasing at (103,200) gives
            // 3 and does not.
            if ((Input.mousePosition - (Vector3)startPos).magnitude < 1.0f)//点击button音效
            {
                Globals.MSoundManager.PlaySound("SoundButton");
            }
        }
        else if (Input.touchCount > 0)
        {
            // For touches, the end point of touch 0 is compared the same way.
            if (Input.GetTouch(0).phase == TouchPhase.Ended)//点击button音效
            {
                if (((Vector3)Input.GetTouch(0).position - (Vector3)startPos).magnitude < 1.0f)
                {
                    Globals.MSoundManager.PlaySound("SoundButton");
                }
            }

        }


    }

    #region 功能

    /// <summary>
    /// 创建一个messageBox
    /// </summary>
    public void CreatMessageBox(UIEventListener.VoidDelegate fbtEvt, string fbtLb, string messge, int skin = 0)
    {
        // Each helper configures the box in the AddUI callback, so it works for a newly created or
        // a reused UI_MessageBox alike.
        AddUI<UI_MessageBox>((page) =>
        {
            page.CreatMessageBox(fbtEvt, fbtLb, messge, skin);
        });

    }

    /// <summary>
    /// 创建一个messageBox 带取消事件
    /// </summary>
    public void CreatMessageBox(UIEventListener.VoidDelegate fbtEvt, UIEventListener.VoidDelegate sectEvt, string messge, int skin = 0)
    {
        AddUI<UI_MessageBox>((page) =>
        {
            page.CreatMessageBox(fbtEvt, sectEvt, messge, skin);
        });

    }

    /// <summary>
    /// 创建一个messageBox 带取消事件 带取消事件 表面名字
    /// </summary>
    public void CreatMessageBox(UIEventListener.VoidDelegate fbtEvt, UIEventListener.VoidDelegate sectEvt, string fbtStr, string secbtStr, string messge, int skin = 0)
    {
        AddUI<UI_MessageBox>((page) =>
        {
            page.CreatMessageBox(fbtEvt, sectEvt, fbtStr, secbtStr, messge, skin);
        });
    }

    /// <summary>
    /// 创建一个messageBox
    /// </summary>
    public void CreatMessageBoxNoClose(UIEventListener.VoidDelegate fbtEvt, string fbtLb, string messge, int skin = 0)
    {
        AddUI<UI_MessageBox>((page) =>
        {
            page.CreatMessageBoxNoClose(fbtEvt, fbtLb, messge, skin);
        });
    }
    //只要一个确定按钮
    public void CreatMBSuerDo(UIEventListener.VoidDelegate secbtEvt, string messge, int skin = 0)
    {
        AddUI<UI_MessageBox>((page) =>
        {
            page.CreatMessageBoxSureDo(secbtEvt, messge, skin);
        });
    }

    //只要一个确定按钮
    public GameObject CreatOneBtMessageBox(string str, int skin = 0)
    {
        AddUI<UI_MessageBox>();
        // AddUI registers a new UI_MessageBox synchronously, so GetUI finds it straight away; if
        // the prefab is missing, GetUI returns null here.
        return GetUI<UI_MessageBox>().CreatMessageBox(str);
    }

    public void CreatTips(string messge, Vector3 pos, int depth = 0)
    {
        GetUI<UI_Message>().CreatTips(messge, pos, depth);
    }

    public void HideTips()
    {
        GetUI<UI_Message>().HideTips();
    }
    /// <summary>
    /// 创建提示
    /// </summary>
    /// <param name="str">要显示的字</param>
    public void CreatMessageLabel(string str)
    {
        GetUI<UI_Message>().CreatMessageLabel(str);
    }
    public void CreatMessageLabel(int str)
    {
        // The numeric overloads look up the text by id with Language.Instance.GetWord.
        GetUI<UI_Message>().CreatMessageLabel(Language.Instance.GetWord(str));
    }
    public void CreatMessageLabel(uint str)
    {
        // In the default unchecked context, the cast wraps values above int.MaxValue, so
        // 4294967295 becomes -1.
        CreatMessageLabel((int)str);
    }

    public void CanClickUI(bool can)
    {
        GetUI<UI_Message>().CanClick(can);
    }

    public void PressGameObj(GameObject go, bool state)
    {
        if (state)
        {
            // Pressing starts a delayed tip; releasing stops it and hides any tip already shown.
            routine = StartCoroutine(ShowTips(go));
        }
        else
        {
            if (null != routine)
            {
                StopCoroutine(routine);
            }

            Globals.MUIManager.HideTips();
        }
    }

    public void PressSginGameObj(GameObject go, bool state)
    {
        if (state)
        {
            // Works like PressGameObj, but the tip text comes from the sign-up config, keyed by
            // the parent's name.
            routine = StartCoroutine(ShowTips(go, true));
        }
        else
        {
            if (null != routine)
            {
                StopCoroutine(routine);
            }

            Globals.MUIManager.HideTips();
        }
    }

    private IEnumerator ShowTips(GameObject go, bool isSgin = false)
    {
        Vector3 startPos = go.transform.position;
        // The tip appears only for a hold: if the button is up after 0.5 seconds, nothing is
        // shown.
        yield return new WaitForSeconds(0.5f);
        if (!Input.GetMouseButton(0))
        {
            yield break;
        }

        bool show = false;

        // 0.01 is a squared distance, so the object may move at most 0.1 world units during the
        // wait.
        if ((go.transform.position - startPos).sqrMagnitude < 0.01f)
        {
            if (!show)
            {
                show = true;
                string des = string.Empty;
                if (isSgin)
                {
                    // The parent's name must parse as an integer config id, since int.Parse throws
                    // otherwise.
                    des = Globals.MDataTableManager.GetConfig<SignUpConfig>().GetConfigElementByID(int.Parse(go.transform.parent.name)).Name;
                }
                else
                {
                    // Here the object's own name is the ItemConfig id and must parse as an
                    // integer.
                    des = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(int.Parse(go.name)).Name;
                }
                Globals.MUIManager.CreatTips(des, go.transform.position);
            }
            // Once shown, the tip is checked every frame and hidden when the object is destroyed
            // or moves 0.1 units or more; a release ends it through PressGameObj instead.
            while (show)
            {
                if (go == null)
                {
                    Globals.MUIManager.HideTips();
                    yield break;
                }
                if ((go.transform.position - startPos).sqrMagnitude >= 0.01f)
                {
                    Globals.MUIManager.HideTips();
                    yield break;
                }
                yield return null;
            }

        }

    }

    #endregion
    
    public void ShowUILoading( bool show = true, float time = 0f )
    {
        // During a fight every call is ignored, including requests to hide.
        if (BattleManager.Instance.BattleState == EBattleState.FIGHTING)
            return;

        // Any pending delayed hide is cancelled first, so ShowUILoading(false, 2f) followed within
        // 2 seconds by ShowUILoading(true) keeps the overlay up.
        if (null != hideLoading) StopCoroutine(hideLoading);

        // A hide with a positive time is deferred, while zero or a negative time hides at once.
        if (show)
            ShowLoading(time);
        else if (time > 0)
            hideLoading = StartCoroutine(IEHideWaite(time));
        else
            HideLoading();
    }

    void ShowLoading(float time)
    {
        if (showingLoading)
            return;

        showingLoading = true;

        Globals.MUIManager.AddUI<UI_WaiteLoading>((uipage)=> {
            uipage.ShowLoading(time);
        });
        // The overlay also blocks clicks through UI_Message until HideLoading enables them again.
        Globals.MUIManager.CanClickUI(false);
    }

    void HideLoading()
    {
        if (!showingLoading)
            return;

        showingLoading = false;

        // DeleteUI destroys UI_WaiteLoading unless it is flagged persistent, in which case it only
        // hides it.
        Globals.MUIManager.DeleteUI<UI_WaiteLoading>();
        Globals.MUIManager.CanClickUI(true);
    }

    IEnumerator IEHideWaite(float time)
    {
        // Runs only if no later ShowUILoading call has stopped this coroutine.
        yield return new WaitForSeconds(time);
        HideLoading();
    }
}
