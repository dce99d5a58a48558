/*
 * Contract to place something between two points; attackRange defaults to 10.
 */
using UnityEngine;

public interface ITail
{
	void SetPos(Vector3 fromPos, Vector3 toPos, float attackRange = 10);
}
