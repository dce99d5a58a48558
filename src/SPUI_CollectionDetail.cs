/*
 * Panel type whose InitializeSPUI sets nothing up.
 */
using UnityEngine;

public class SPUI_CollectionDetail : SPUI_Panel
{
    protected override void InitializeSPUI()
    {
    }
}
