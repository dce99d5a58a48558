/*
 * Loading screen UI_Logic whose InitializeUI does nothing, adding no behaviour.
 */
using UnityEngine;

public class UI_Load:UI_Logic
{
	public UI_Load(){	}

	public override void InitializeUI () 
	{

	}
}
