/*
 * Target picking for area attacks in MonsterManager. Both RandomOneMonster overloads pick a random
 * monster through the four-argument RandomOneMonster, then gather monsters around it, by radius
 * via GetMonsterByPoint or by x distance via FindMonsterInRange. RandomOnePoint instead places
 * jittered points evenly along x. FindMonsterInRange scans every list in allZombie and keeps those
 * InAttackRange accepts.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class MonsterManager : MonoBehaviour
{
	/// <summary>
	/// 随机选一个僵尸, 返回以它为中心爆炸半径内的所有僵尸
	/// </summary>
	List<Monster> RandomOneMonster(float minX, float explotionRadius, out Vector3 targetZombiePos, out float zombieSpeed, float maxX = -1f)
	{
		// A null pick yields an empty list, not null, so callers can always iterate.
		if (RandomOneMonster(minX, out targetZombiePos, out zombieSpeed, maxX) == null)
		{
			return new List<Monster>();
		}
		return GetMonsterByPoint(targetZombiePos, explotionRadius);
	}

	/// <summary>
	/// 随机选一个僵尸, 返回与它的x相距不超过range的所有路上的僵尸
	/// </summary>
	List<Monster> RandomOneMonster(float minX, float range, out Vector3 targetZombiePos, float maxX)
	{
		float zombieSpeed;
		if (RandomOneMonster(minX, out targetZombiePos, out zombieSpeed, maxX) == null)
		{
			return new List<Monster>();
		}
		return FindMonsterInRange(targetZombiePos.x, range);
	}

	/// <summary>
	/// [minX, maxX]分成bombCount + 1段, 在第index个分点左右0.5内随机取点, 返回与该点的x相距不超过爆炸半径的所有僵尸
	/// </summary>
	List<Monster> RandomOnePoint(float minX, float maxX, float explotionRadius, int bombCount, int index, out Vector3 targetPos)
	{
		// Example: minX 0, maxX 10, bombCount 4, index 2 gives 10*2/5 = 4, then a jitter between
		// -0.5 and 0.5.
		float x = minX + (maxX - minX) * index / (bombCount + 1) + Random.Range(-0.5f, 0.5f);
		// Only x varies; y and z come from NormalStageData.LinePos(4).
		targetPos = new Vector3(x, NormalStageData.LinePos(4).y, NormalStageData.LinePos(4).z);
		return FindMonsterInRange(x, explotionRadius);
	}

	/// <summary>
	/// 所有路上与x相距不超过range的僵尸
	/// </summary>
	List<Monster> FindMonsterInRange(float x, float range)
	{
		List<Monster> ms = new List<Monster>();
		foreach (List<Monster> monsters in allZombie.Values)
		{
			foreach (Monster monster in monsters)
			{
				if (InAttackRange(x, range, monster))
				{
					ms.Add(monster);
				}
			}
		}
		return ms;
	}
}
