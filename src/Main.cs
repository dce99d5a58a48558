using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game over from its first scene: after a logout, a lost server, an account switch or a
/// deleted role.
/// </summary>
public class Main
{
	public static GameObject UIROOT;

	public static bool switchAccount;

	/// <summary>
	/// The connections are closed and the objects kept across scene loads (the starter with the
	/// managers, and the UI root) go, so the first scene builds them again as a new start does.
	/// </summary>
	public static void StartGame()
	{
		foreach (NetMgr net in Object.FindObjectsOfType<NetMgr>())
		{
			net.MNet.Disconnect();
		}
		foreach (Starter starter in Object.FindObjectsOfType<Starter>())
		{
			Object.Destroy(starter.transform.root.gameObject);
		}
		if (UIROOT != null)
		{
			Object.Destroy(UIROOT);
		}
		SceneManager.LoadScene(0);
	}
}
