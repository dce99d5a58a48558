/*
 * Adds nothing when initialized; this panel has no logic of its own.
 */
using UnityEngine;

public class UI_PayMask : UI_Logic
{
    public override void InitializeUI ()
    {
    }
}
