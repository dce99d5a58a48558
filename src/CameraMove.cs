/*
 * Drags the camera left and right along x by touch or mouse, within fixed bounds, and glides it to
 * a given x with a tween. Awake registers the one static instance that other code uses. Update
 * tracks the press, drag and release of the primary button, and the canMove flag can block
 * dragging at any time. MoveCameraToSide returns the glide's duration so callers can wait for it.
 */
using UnityEngine;
using DG.Tweening;

public class CameraMove : MonoBehaviour
{
    public static CameraMove _instance;

    // 初始camera位置
    private float m_camPosX, m_sensitivty;
    //相机组件	
    private GameObject m_camObj;
    /// <summary>
    /// 移动范围
    /// </summary>
    private float rightSide, leftSide = 7;
    private bool _canMove = true;
    private bool mb;
    private bool down;
    /// <summary>
    /// Switching movement off also ends any drag in progress, so the next drag needs a fresh press.
    /// </summary>
    public bool canMove
    {
        get { return _canMove; }
        set
        {
            if (!value)
            {
                down = false;
            }
            _canMove = value;
        }
    }

    #region  UNITY CALL
    void Awake()
    {
        // With mb true, Update takes the single-touch branch instead of the mouse-hold branch.
        mb = true;
        m_camObj = gameObject;
        _instance = this;

        //主相机初始位置
        m_camPosX = rightSide;
    }
    void Start()
    {
        // rightSide has no initializer, so it is 0 and the camera starts at x = 0. Every move
        // below reuses the fixed y and z.
        m_camObj.transform.position = new Vector3(rightSide, 0.8f, 22.70826f);
        m_sensitivty = 0.3f;
        // The second assignment wins, so the sensitivity is 0.1.
        m_sensitivty = 0.1f;
    }
    void Update()
    {

        // Release is checked before the canMove test, so a drag always ends, even while movement
        // is off.
        if (Input.GetMouseButtonUp(0))
        {
            down = false;
        }

        if (!canMove)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // Each drag continues from where the camera is now, not from where the last drag
            // ended.
            m_camPosX = m_camObj.transform.position.x;
            down = true;
        }

        if (down)
        {
            if (mb)
            {
                if (Input.touchCount == 1)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        m_camPosX += m_sensitivty * Input.GetAxis("Mouse X");
                        // Clamp keeps x between rightSide (0) and leftSide (7).
                        m_camPosX = Mathf.Clamp(m_camPosX, rightSide, leftSide);
                        m_camObj.transform.position = new Vector3(m_camPosX, 0.8f, 22.70826f);
                    }
                }
            }
            else
            {
                if (Input.GetMouseButton(0))
                {
                    // The mouse branch ignores axis motion of 0.1 or less in either direction.
                    if (Mathf.Abs(Input.GetAxis("Mouse X")) > 0.1f)
                    {
                        m_camPosX += m_sensitivty * Input.GetAxis("Mouse X");
                        m_camPosX = Mathf.Clamp(m_camPosX, rightSide, leftSide);
                        m_camObj.transform.position = new Vector3(m_camPosX, 0.8f, 22.70826f);
                    }
                }
            }
        }
    }
    #endregion


    /// <summary>
    /// 滑动
    /// </summary>
    /// <param name="x"></param>
    /// <returns>返回出动画时区</returns>
    public float MoveCameraToSide(float x)
    {
        // 14 / 2 is integer division giving 7, so the glide runs at 7 units per second: moving
        // from x=0 to x=7 takes 1 second. The target x is not clamped.
        float time = Mathf.Abs(m_camObj.transform.position.x - x) / (14 / 2);
        if (time > 0)
        { 
            var t= m_camObj.transform.DOMoveX(x, time, false);
            Globals.MUIManager.AddTweener(t);
            // SetUpdate(true) makes the tween run on unscaled time, so it still plays while the
            // game is paused.
            t.SetUpdate(true);
            t.Play();
        }
        else
        {
            // Already at the target, so no tween runs; callers still get a short 0.2 s wait.
            time = 0.2f;
        }
        return time;
    }
}
