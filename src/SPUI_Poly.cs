/*
 * Assigning value stores the array and sends its first count entries to the foreground PolyPlane
 * as section values, building that plane's mesh on the first assignment. The array therefore needs
 * at least count entries.
 */
using UnityEngine;

public class SPUI_Poly : MonoBehaviour {
    public PolyPlane foreground;
    private PolyPlane pHandle;
	private float[] _foreValue;

    public  int count = 8;
    public float radius = 1.9f;


    public float[] value
    {
        get
        {
            return _foreValue;
        }
        set
        {
            _foreValue = value;
            SetVal();
        }
    }



	void Init()
	{
        pHandle = foreground;
        pHandle.CreateMesh(count, radius, new Color32(198, 115, 41, 128));
	}
	void SetVal()
	{
        if (pHandle == null)
		{
			Init();
		}
        for (int i = 0; i<count; i++)
		{
            pHandle.SetSectionValue(i, value[i]);
		}
        pHandle.SetList();
	} 
}
