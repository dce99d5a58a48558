/*
 * Drives one civilian: it caches its renderer, animation and speech-bubble parts, builds fresh
 * state objects on each enable, and forwards every Update to the current state's Execute.
 * CivilianManager calls ComeOn to set the spending category, walk speed and clip, and to start
 * either at a door or inside the room. It calls DriveAway to interrupt walking or talking. The x
 * bounds lDl..lDr and rDl..rDr are the left and right door bands, and lDl..rDr spans the room.
 */
using UnityEngine;
using DG.Tweening;

public class CivilianAI : MonoBehaviour
{
    private CivState _currentState = null;

    public StateFadeIn stateFadeIn;
    public StateGotoNextPoint stateGotoNextPoint;
    public StateSpeak stateSpeak;
    public StateDriveAway stateDriveAway;
    public StateGotoDoor stateGotoDoor;

    [HideInInspector]
    public Transform Trans;

    public SkinnedMeshRenderer bodySkin;
    public Animation ani;

    [HideInInspector]
    public string walk_ani = string.Empty;
    [HideInInspector]
    public float speed = 40;

    public GameObject Tip;
    public UILabel LB_Tip;
    public UISprite SP_Tip;

    [HideInInspector]
    public int uiDepth;

    public bool comeFormLeft;

    [HideInInspector]
    public int lDl = -283;
    [HideInInspector]
    public int lDr = -199;
    [HideInInspector]
    public int rDl = 242;
    [HideInInspector]
    public int rDr = 276;

    private void Awake()
    {
        ani = GetComponent<Animation>();
        Trans = transform;
        // The child paths polySurface5, FR_Tip, FR_Tip/SP_BG and its Label must exist under this
        // object.
        bodySkin = transform.FindChild("polySurface5").GetComponent<SkinnedMeshRenderer>();

        Tip = transform.FindChild("FR_Tip").gameObject;
        SP_Tip = transform.FindChild("FR_Tip/SP_BG").GetComponent<UISprite>();
        LB_Tip = transform.FindChild("FR_Tip/SP_BG/Label").GetComponent<UILabel>();

        wrods = Globals.MDataTableManager.GetConfig<PeopleTalkingConfig>();
    }

    public delegate void OutRoom();
    public event OutRoom WhenOutRoom;

    private void OnDisable()
    {
        // Raised on every deactivation, whether from StateGotoDoor's fade-out or
        // CivilianManager.DeleteSome; the manager's handler lowers its room count.
        WhenOutRoom();
    }

    private void OnEnable()
    {
        // New instances on each enable mean per-state data, such as the speech queue, never
        // carries over from an earlier visit.
        stateFadeIn = new StateFadeIn(this);
        stateGotoNextPoint = new StateGotoNextPoint(this);
        stateSpeak = new StateSpeak(this);
        stateDriveAway = new StateDriveAway(this);
        stateGotoDoor = new StateGotoDoor(this);
    }

    public int _case;

    public void ComeOn(int state,int depth, bool fromDoor)
    {
        uiDepth = depth;

        _case = state;

        // The category sets walk pace; case 3, for example, walks Walk_002 at speed 40 nine times
        // in ten. Values outside 1 to 4 keep the previous settings.
        switch (_case)
        {
            case 1:
                speed = 45;
                walk_ani = "Walk_001";
                break;
            case 2:
                if (Random.Range(0, 1f) < 0.5f)
                {
                    speed = 45;
                    walk_ani = "Walk_001";
                }
                else
                {
                    speed = 40;
                    walk_ani = "Walk_002";
                }
                break;
            case 3:
                if (Random.Range(0, 1f) < 0.1f)
                {
                    speed = 45;
                    walk_ani = "Walk_001";
                }
                else
                {
                    speed = 40;
                    walk_ani = "Walk_002";
                }
                break;
            case 4:
                if (Random.Range(0, 1f) < 0.3f)
                {
                    speed = 20;
                    walk_ani = "Walk_003";
                }
                else
                {
                    speed = 40;
                    walk_ani = "Walk_002";
                }
                break;
        }

        if (fromDoor)
            ChangeState(stateFadeIn);
        else
            InRoom();
    }

    private void InRoom()
    {
        // Spawns at an int x in [lDl, rDr), that is -283 to 275 with the defaults.
        transform.localPosition = new Vector3(Random.Range(lDl, rDr), 0, 0);

        if (Random.Range(0, 1f) < 0.5f)
            ChangeState(stateGotoNextPoint);
        else
        {
            stateSpeak.beDrave = false;
            ChangeState(stateSpeak);
        }
    }

    public void DriveAway()
    {
        // 70% chance, and only while wandering or speaking. ChangeState re-runs Exit and Enter
        // even when already speaking, so the queue restarts with beDrave set.
        if (Random.Range(0, 1f) < 0.7f)
        {
            if (_currentState == stateGotoNextPoint || _currentState == stateSpeak)
            {
                stateSpeak.beDrave = true;
                ChangeState(stateSpeak);
            }
        }
    }

    PeopleTalkingConfig wrods;
    public string GetWord(ref string text, bool beDreave)
    {
        // The category and driven flag choose a config id; its content goes out through text and
        // its movement is returned as a clip name.
        int num = wrods.GetWord(_case, beDreave);

        text = wrods.GetConfigElementByID(num).content;

        return wrods.GetConfigElementByID(num).movement;
    }

    void Update()
    {
        SMUpdate();
    }

    public enum EFromWhichDoor
    {
        Left,
        Right,
        whichever
    }

    /// <summary>
    /// Besides returning a point in a door band, each branch sets comeFormLeft to that door's side.
    /// </summary>
    public Vector3 GetInOutPoint(EFromWhichDoor door = EFromWhichDoor.whichever)
    {
        switch (door)
        {
            case EFromWhichDoor.whichever:
            default:
                if (Random.Range(0, 1f) < 0.5f)
                {
                    comeFormLeft = true;
                    return new Vector3(Random.Range(lDl, lDr), 0, 0);
                }
                else
                {
                    comeFormLeft = false;
                    return new Vector3(Random.Range(rDl, rDr), 0, 0);
                }
            case EFromWhichDoor.Left:
                comeFormLeft = true;
                return new Vector3(Random.Range(lDl, lDr), 0, 0);
            case EFromWhichDoor.Right:
                comeFormLeft = false;
                return new Vector3(Random.Range(rDl, rDr), 0, 0);
        }
    }

    public void SMUpdate()
    {
        if (_currentState != null)
        {
            _currentState.Execute(); 
        }

    }

    public void ChangeState(CivState newState)
    {
        if (newState == null)
            Debug.LogError("该状态不存在");

        // Exit runs before the new Enter, so the old state's tween is killed before a new one
        // starts.
        if (_currentState != null)
            _currentState.Exit();

        _currentState = newState;

        _currentState.Enter();
    }

}
