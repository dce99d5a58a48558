/*
 * A panel subclass that has nothing to bind during initialization.
 */
using UnityEngine;





public class SPUI_Purchase : SPUI_Panel
{

    protected override void InitializeSPUI()
    {


    }
}
