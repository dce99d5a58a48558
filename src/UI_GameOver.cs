/*
 * Game-over screen that shows the image for an OverType and, on OK, resets local data, chat,
 * gamble and battle state, asks the server to delete the role, then restarts the game two seconds
 * later.
 */
using UnityEngine;
using System.Collections;

public class UI_GameOver : UI_Logic 
{
	public enum OverType
	{
		Famine = 0, //饿死
		GiveUp,		//放弃
        BattleFiled,//战败
	}

	public override void InitializeUI()
	{
		UIEventListener.Get(GetComponent<SPUI_GameOver>().BT_OK).onClick += ConformBack;
	}

	public void ShowTexture(OverType result)
	{
		GetComponent<SPUI_GameOver>().ShowTexture((int)result);
	}

	private void ConformBack(GameObject go)
	{
        GameDefine.RestData();
        Globals.MChatManager.DeleteAllReocrd();
        Globals.MGambleManager.DeleteAllReocrd();
        BattleManager.Instance.RestBattleParams();
        NetSender.Instance.OnDeleteRole();
        StartCoroutine (RESTART ());
	}

    IEnumerator RESTART()
    {
        yield return new WaitForSeconds(2.0f);
        Main.StartGame();
    }
}
