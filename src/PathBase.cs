/*
 * Abstract MonoBehaviour base whose Init stores a WhileDone callback in Done.
 */
using UnityEngine;

public abstract class PathBase : MonoBehaviour
{
	public delegate void WhileDone();

	public WhileDone Done;

	public virtual void Init(WhileDone done, Transform tagert = null)
	{
		Done = done;
	}
}
