/*
 * Abstract lifecycle for system modules: initialize, start, update, GUI drawing and dispose.
 */
using UnityEngine;

public abstract class SystemModule
{
	public abstract bool Initialize();
	public abstract void Dispose();
	public abstract void Start(object startInfo);
	public abstract void Update();
	public abstract void OnGUI();
}
