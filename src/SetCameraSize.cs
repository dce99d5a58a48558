/*
 * Sets this camera's viewport in Awake so that the drawn area is always 16:9 and centred: it
 * letterboxes taller screens and pillarboxes wider ones. For 1920×1440, the height fraction is
 * 9×1920/(16×1440) = 0.75, offset by 0.125, which leaves 1920×1080.
 */
using UnityEngine;

/// <summary>
/// 长短屏设置
/// </summary>
public class SetCameraSize : MonoBehaviour {

    /// <summary>
    /// These remember the last screen size so SetCamera does nothing when the size has not changed.
    /// </summary>
    private int LastHeight = 0;
    private int LastWidth = 0;

	void	Awake ()
    {
        SetCamera();
	}

    private void SetCamera()
    {
        if (LastHeight != Screen.height || LastWidth != Screen.width)
        {
            LastHeight = Screen.height;
            LastWidth = Screen.width;
            Rect rect;
            if ((float)Screen.height / (float)Screen.width > 9f / 16f)
            {
                float temp = ((float)9 * (float)Screen.width) / ((float)16 * (float)Screen.height);
                float pos0 = 0.5f - temp / 2;
                rect = new Rect(0, pos0, 1, temp);
            }
            else
            {
                float temp = ((float)16 * (float)Screen.height) / ((float)9 * (float)Screen.width);
                float pos0 = 0.5f - temp / 2;
                rect = new Rect(pos0, 0, temp, 1);
            }
            GetComponent<Camera>().rect = rect;
        }
    }
}
