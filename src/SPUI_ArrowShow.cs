/*
 * Component that exposes a scroll view reference and an integer count as public fields.
 */
using UnityEngine;

public class SPUI_ArrowShow : MonoBehaviour
{
    public UIScrollView view;
    public int count;

    void Start()
    {

    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {

        }
    }
}
