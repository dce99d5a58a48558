/*
 * Shows an end-of-game picture chosen by a result code and then, after a delay, a typed-out
 * message. ShowTexture starts this, and ShowMSG stores the text in DESC so that Back can show it
 * in full. Clicking FR1 switches to FR2, and the cancel button brings FR1 back with typing
 * stopped.
 */
using System.Collections;
using UnityEngine;

public class SPUI_GameOver : SPUI_Panel
{
    public UITexture TextureOut;
    public UILabel LB_Des;
    public GameObject BT_OK;
    public GameObject BT_Cancel;
    public GameObject FR1;
    public GameObject FR2;

    private string DESC;

    protected override void InitializeSPUI()
    {
        UIEventListener.Get(this.BT_Cancel).onClick += new UIEventListener.VoidDelegate(this.Back);
        UIEventListener.Get(this.FR1).onClick += new UIEventListener.VoidDelegate(this.GO);
    }

    /// <summary>
    /// Results 0, 1 and 2 each pick a message and a texture path under Resources; any other value
    /// leaves both strings empty.
    /// </summary>
    public void ShowTexture(int result)
    {
        string word = string.Empty;
        string value = string.Empty;
        if (result == 0)
        {
            word = Language.Instance.GetWord(1002901);
            value = "UI/UIAtlas/UITextrue/GameOver/esi";
        }
        else if (result == 1)
        {
            word = Language.Instance.GetWord(1003101);
            value = "UI/UIAtlas/UITextrue/GameOver/likai";
        }
        else if (result == 2)
        {
            word = Language.Instance.GetWord(1003001);
            value = "UI/UIAtlas/UITextrue/GameOver/siwang";
        }
        this.TextureOut.mainTexture = (Resources.Load(value) as Texture2D);
        base.StartCoroutine(this.ShowMSG(word));
    }

    private IEnumerator ShowMSG(string str)
    {
        this.DESC = str;
        // The text appears five seconds after the picture and is typed out by TypewriterEffect.
        yield return new WaitForSeconds(5f);
        this.FR1.SetActive(true);
        this.LB_Des.text = str;
        this.LB_Des.GetComponent<TypewriterEffect>().enabled = true;
        yield break;
    }

    /// <summary>
    /// Turning off the typewriter and rewriting the stored text shows the whole message at once.
    /// </summary>
    private void Back(GameObject go)
    {
        this.LB_Des.GetComponent<TypewriterEffect>().enabled = false;
        this.LB_Des.text = this.DESC;
        this.FR1.SetActive(true);
        this.FR2.SetActive(false);
    }

    private void GO(GameObject go)
    {
        this.FR1.SetActive(false);
        this.FR2.SetActive(true);
    }
}
