/*
 * A UI_Logic panel that turns off the blur effect when its UI is initialized.
 */
using UnityEngine;

public class UI_Moive : UI_Logic {
    

    public override void InitializeUI()
    {
        NeedBlurEffect = false;
    }



    public delegate void VoidDelegate();



    public void Play(string name,bool canSkip=false)
    {

    }
}
