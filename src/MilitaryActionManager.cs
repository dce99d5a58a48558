/*
 * Drives a repeating countdown through the player's military action phases. Init resumes the
 * coroutine that matches the stored status, and each coroutine counts down remainSecond, then
 * calls WriteState for the next phase and starts that phase's coroutine. The cycle runs waiting,
 * signing, started, then back to signing, and the end of started also sets canGetAward. WriteState
 * must run before the next coroutine starts, because each coroutine reads remainSecond only once,
 * on entry.
 */
using System.Collections;
using UnityEngine;

public class MilitaryActionManager : MonoBehaviour
{
	//軍事行動
	public void Init()
	{
		// Any status other than these three starts no countdown.
		switch (PlayerData.Instance.MilActitonData.militaryActstatus)
		{
			case MilitaryActionData.MILITARY_ACTION_STATUS.MILITARY_ACTION_STATUS_WAITING:
                Globals.MChatManager.DeleteMAReocrd();
				StartCoroutine(IEWaiting());
				break;

			case MilitaryActionData.MILITARY_ACTION_STATUS.MILITARY_ACTION_STATUS_SIGNING:
				StartCoroutine(IESigning());
				break;

			case MilitaryActionData.MILITARY_ACTION_STATUS.MILITARY_ACTION_STATUS_STARTED:
				StartCoroutine(IEStarted());
				break;
		}
	}

	IEnumerator IEWaiting()
	{
		// Timing uses realtimeSinceStartup, so Time.timeScale has no effect, and remainSecond is
		// only read here, never decremented. Example: remainSecond 10 read at realtime 100 gives
		// restTime 6 at realtime 104, and the loop ends just after 110. A value of 0 or less skips
		// the loop, so the next phase begins in the same frame.
		float startRestTime = PlayerData.Instance.MilActitonData.remainSecond;
		float restTime = startRestTime;
		float startCountTime = Time.realtimeSinceStartup;
		while (restTime > 0)
		{
			restTime = startRestTime - Time.realtimeSinceStartup + startCountTime;
			yield return null;
		}
		WriteState(MilitaryActionData.MILITARY_ACTION_STATUS.MILITARY_ACTION_STATUS_SIGNING);
		StartCoroutine(IESigning());
	}

	IEnumerator IESigning()
	{
		float startRestTime = PlayerData.Instance.MilActitonData.remainSecond;
		float restTime = startRestTime;
		float startCountTime = Time.realtimeSinceStartup;
		while (restTime > 0)
		{
			restTime = startRestTime - Time.realtimeSinceStartup + startCountTime;
			yield return null;
		}
		WriteState(MilitaryActionData.MILITARY_ACTION_STATUS.MILITARY_ACTION_STATUS_STARTED);
		StartCoroutine(IEStarted());
	}

	IEnumerator IEStarted()
	{
		float startRestTime = PlayerData.Instance.MilActitonData.remainSecond;
		float restTime = startRestTime;
		float startCountTime = Time.realtimeSinceStartup;
		while (restTime > 0)
		{
			restTime = startRestTime - Time.realtimeSinceStartup + startCountTime;
			yield return null;
		}
		// Set before the state switch, so the flag is already true when WriteState refreshes the
		// UI.
		PlayerData.Instance.MilActitonData.canGetAward = true;
		WriteState(MilitaryActionData.MILITARY_ACTION_STATUS.MILITARY_ACTION_STATUS_SIGNING);
		StartCoroutine(IESigning());
	}

	void WriteState(MilitaryActionData.MILITARY_ACTION_STATUS state)
	{
		switch (state)
		{
			case MilitaryActionData.MILITARY_ACTION_STATUS.MILITARY_ACTION_STATUS_SIGNING:
				// The table value counts days, and 3600*24 turns it into seconds, so a value of 2
				// gives 172800. Any other state, waiting included, leaves remainSecond unchanged.
				PlayerData.Instance.MilActitonData.remainSecond = (Globals.MDataTableManager.GetFuncParaInt(1903)) * 3600 *24;
				break;

			case MilitaryActionData.MILITARY_ACTION_STATUS.MILITARY_ACTION_STATUS_STARTED:
				PlayerData.Instance.MilActitonData.remainSecond = (Globals.MDataTableManager.GetFuncParaInt(1904))*3600*24;
				break;
		}
		PlayerData.Instance.MilActitonData.stateChangeTime = Globals.MTimeManager.ServerLongTimeNow();
		PlayerData.Instance.MilActitonData.militaryActstatus = state;

		// The refresh runs only while a UI_MilitaryAction instance is found.
		if (Globals.MUIManager.GetUI<UI_MilitaryAction>() != null)
		{
			Globals.MUIManager.GetUI<UI_MilitaryAction>().SetUIState();
		}
	}
}
