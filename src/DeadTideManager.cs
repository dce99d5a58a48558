/*
 * Polls every half second until the dead-tide duration in player data has passed since its start
 * time, then calls NetSender's dead-tide state request.
 */
using UnityEngine;
using System.Collections;

public class DeadTideManager : MonoBehaviour {
    public void StartCheckState()
    {
        StartCoroutine(StartLoop());
    }
	private IEnumerator StartLoop () {

        // A duration of zero or less ends the coroutine without any request.
        if (PlayerData.Instance.DeadTideData.keepTime <= 0)
            yield break;
        int passtime = Globals.MTimeManager.PassTime(PlayerData.Instance.DeadTideData.startTime);
        while (passtime < PlayerData.Instance.DeadTideData.keepTime)
            {
                yield return new WaitForSeconds (0.5f);
                passtime = Globals.MTimeManager.PassTime(PlayerData.Instance.DeadTideData.startTime);
            }
		NetSender.Instance.OnDeadTideGetState();
	}
}
