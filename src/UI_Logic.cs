/*
 * Base class for screens: subclasses set up in InitializeUI, while Close, Hide and RetrunMain
 * route teardown and visibility through the UI manager. OnResume is called when a screen is
 * unhidden.
 */
using UnityEngine;

public abstract class UI_Logic : MonoBehaviour
{
	public bool AwaysExits;
    public abstract void InitializeUI();

	public bool NeedBlurEffect = true;
	
	public virtual void OnResume() { }

	public void Close()
	{
		Globals.MUIManager.ClearAllTweener ();
		System.GC.Collect();
		Globals.MUIManager.DeleteUI(gameObject);
	}

	public void CloseMessageBox()
	{
		Destroy (gameObject);
		Resources.UnloadUnusedAssets ();
	}

	public void Hide(bool hide = true)
	{
		Globals.MUIManager.HideUI (gameObject, hide);
		if (!hide)
		{
			OnResume();
		}
	}

    public void RetrunMain(GameObject sender)
    {
		Globals.MUIManager.GetUI<UI_Main>().Hide(false);
        Close();
    }

}
