/*
 * Turns on a run of level lights, one per child of this object, where each child holds an "OK"
 * object that is shown when the child's index is below Level. Setting Level refreshes every child.
 * HighLight places a one-second animated sprite over one light, and GetLightWidget returns a
 * light's widget; both take 1-based indexes.
 */
using UnityEngine;

public class SPUI_LevelPoint : MonoBehaviour
{
    public GameObject _lightPfb;
    public SPUI_LevelPoint()
    {

    }
   private int _level;
   public int Level
   {
       get { return _level; }
       // Assigning re-runs SetLevel. For example, Level = 3 with five children turns on the lights
       // of children 0–2 and turns off 3–4.
       set { _level = value; SetLevel(); }
   }

    /// <summary>
   /// 设置等级
   /// </summary>
    private void SetLevel()
    {
           for (int i = 0; i < this.transform.childCount;i++ )
           {
                  if (i < _level)
                  {
                      this.transform.GetChild(i).FindChild("OK").gameObject.SetActive(true);
                  }
                  else
                  {
                         this.transform.GetChild(i).FindChild("OK").gameObject.SetActive(false);
                  }
           }
    }

    public void HighLight(int index,Vector2 size)
    {
         // The index is 1-based, so 0 or a value above childCount makes GetChild throw.
         GameObject target = this.transform.GetChild(index-1).FindChild("OK").gameObject;
          GameObject pfb = GameObject.Instantiate(_lightPfb);
          pfb.transform.parent = target.transform.parent;
          pfb.transform.localScale = target.transform.localScale;
          pfb.transform.localPosition = target.transform.localPosition;
          pfb.GetComponent<UISprite>().depth = 41;
          pfb.GetComponent<UISprite>().width = (int)size.x;
          pfb.GetComponent<UISprite>().height = (int)size.y;
           pfb.GetComponent<UISpriteAnimation>().enabled = true;
          pfb.SetActive(true);
          // The spawned highlight removes itself after one second.
          GameObject.Destroy(pfb,1);
     }

    /// <summary>
    /// 获取层级灯的widget
    /// </summary>
    public UIWidget GetLightWidget(int index)
    {
        // An index past the end is clamped to the last light. Nothing clamps values below 1.
        if(index>this.transform.childCount)
        {
            index = this.transform.childCount;
        }
       return this.transform.GetChild(index-1).FindChild("OK").gameObject.GetComponent<UIWidget>();
     }

    void OnDestory(){
        Debug.LogError("Error ");
    }


}
