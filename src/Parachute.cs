/*
 * Drops one supply parachute straight down at a fixed speed from the point given to Show. In the
 * last unit above the floor, its materials blink between white and grey. On landing it turns
 * transparent and its collider is enabled so it can be clicked. OnClick, called from the raycast
 * in SignalPlane, disables the collider and raises ClickParachte with the parachute's index. It
 * then plays "Break", spawns one pooled drop item per listed id and fades the parachute out. The
 * beClick and click flags end the fall and blink coroutines after a click.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Parachute : MonoBehaviour 
{
    public UnityEngine.GameObject sprite;
    UnityEngine.Camera uiCamera; 
    UnityEngine.Camera mainCamera;

    int _index;

    UnityEngine.Material parachute;
    UnityEngine.Material box;
    bool beClick;
    private bool click;

    /// <summary>
    /// Invoked without a null check in OnClick, so a handler must be attached before the parachute
    /// can be clicked.
    /// </summary>
    public event Click ClickParachte;

    public delegate void Click(int ind);

    private float speed = 2;

    List<int> dropItems = new List<int>();

    public Vector3 startPos = new Vector3(0, 2, 0);
    float floor = -2;
    Vector3 currentPos = new Vector3();

    public void Show(Vector3 fromPos, int type, List<int> items, int index)
    {
        _index = index;
        dropItems = items;
        startPos = fromPos;
        transform.position = fromPos;
        // Show must run before OnClick or Hide, because the materials used there are fetched here.
        parachute = transform.FindChild("parachute").GetComponent<Renderer>().material;
        box = transform.FindChild("Root/wuzi/Quad").GetComponent<Renderer>().material;
        parachute.color = UnityEngine.Color.white;
        box.color = UnityEngine.Color.white;
        // type is an item FuncType: 13 selects one box texture, and any other value selects the
        // other.
        if (type == 13)
        {
            box.mainTexture = (UnityEngine.Texture)(object)Globals.MResourceManager.Load("Parachute/T_wuzi_shiwu");
        }
        else
        {
            box.mainTexture = (UnityEngine.Texture)(object)Globals.MResourceManager.Load("Parachute/T_wuzi_danyao");
        }

        StartCoroutine(DropAnimation());
    }

    UnityEngine.Color fromColor = UnityEngine.Color.white;
    UnityEngine.Color toColor = new UnityEngine.Color32(180, 180, 180, 255);
    UnityEngine.Color noColor = new UnityEngine.Color32(0, 0, 0, 0);

    IEnumerator DropAnimation()
    {
        currentPos = startPos;
        bool dodge = false;
        // Falls until y drops to floor (-2). At speed 2, a drop from y = 7 takes 4.5 s.
        while (transform.position.y > floor)
        {
            if (beClick)
            {
                yield break;
            }
            else
            {
                // currentPos accumulates the downward movement, while x and z stay pinned to the
                // start point.
                currentPos.y -= UnityEngine.Time.deltaTime * speed;
                currentPos.x = startPos.x;
                currentPos.z = startPos.z;
                if (!dodge)
                {
                    // Hide is started once, when less than one unit is left above the floor; at
                    // speed 2 that is the last 0.5 s.
                    if ((transform.position.y - floor) < 1)
                    {
                        StartCoroutine(Hide());
                        dodge = true;
                    }
                }

                transform.position = currentPos;
                yield return 0;
            }
        }
    }

    IEnumerator Hide()
    {
        while (transform.position.y > floor&& !click)
        {
            // PingPong(Time.time, 0.1) * 10 sweeps 0 to 1 and back every 0.2 s, so both colours
            // swing between white and grey (180/255).
            parachute.color = UnityEngine.Color.Lerp(fromColor, toColor, Mathf.PingPong(Time.time, 0.1f) * 10);
            box.color = UnityEngine.Color.Lerp(fromColor, toColor, Mathf.PingPong(Time.time, 0.1f) * 10);
            yield return 0;
        }
        if (click)
        {
            yield break;
        }

        // Reached only when the parachute lands unclicked: both materials become fully transparent
        // and the collider is enabled here.
        parachute.color = noColor;
        box.color = noColor;
        GetComponent<BoxCollider>().enabled = true;     
    }

    public void OnClick()
    {
        GetComponent<BoxCollider>().enabled = false;
        click = true;
        box.color = noColor;
        beClick = true;
        //通知父类降落伞数据改变
        ClickParachte(_index);
        GetComponent<Animation>().Play("Break");

        //掉落道具
        for (int i = 0; i < dropItems.Count; i++)
        {
            // One item is spawned per entry, so a duplicated id gives several items.
            MGameObject newItemGameObject = Globals.MResourceManager.PoolCreateGameObject("DropItem");
            ItemConfig.ItemObject ConfigItemObject = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(dropItems[i]);
            newItemGameObject.obj.GetComponent<Gravity>().DropSmall(transform.position, dropItems[i], newItemGameObject);
            newItemGameObject.obj.GetComponent<DropItemSprite>().spriteName = ConfigItemObject.Icon;
        }

        StartCoroutine(HideSkinMesh());
    }

    IEnumerator HideSkinMesh()
    {
        // Fades the parachute from white to transparent over 1 s; this local speed hides the fall
        // speed field.
        parachute.color = fromColor;
        float time = 0;
        float speed = 1;
        while (time <= 1.0f)
        {
            time += Time.deltaTime * speed;
            parachute.color = Color.Lerp(fromColor, noColor, time);
            yield return 0;
        }
    }
}
