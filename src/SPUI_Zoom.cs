/*
 * Each physics step, while this object's x is within 0.2 of center's x, scales it from 1.2 at
 * exact alignment down toward 1.0 and shows Count on NumberLabel; otherwise resets scale to 1.
 */
using UnityEngine;

public class SPUI_Zoom : MonoBehaviour
{

    public GameObject center;
    public int Count;
    public UILabel NumberLabel;
    float val;
    void FixedUpdate()
    {

        val = Mathf.Abs(transform.position.x - center.transform.position.x);

        if (val < 0.2f)
        {
            transform.localScale = Vector3.one * (1.2f - val);
            NumberLabel.text = Count.ToString();
        }
        else
        {
            transform.localScale = Vector3.one;
        }


    }

}
