/*
 * Scrolls the texture sideways by 0.2 UV widths per second.
 */
using UnityEngine;

public class SPUI_MoveUV : MonoBehaviour 
{
	float offset_x = 0;
	void Update () 
	{
		offset_x += Time.deltaTime*0.2f;
		GetComponent<UITexture>().uvRect = new Rect(offset_x,0,1,1);	
	}
}
