/*
 * Contract for a hero slot: fight data, position index, fire points and skill effect.
 */
using UnityEngine;

public interface IHeroPosInfo
{
	HeroFightData heroFightData { get; set; }

	int pos { get; set; }

	Vector3 GetFirePos(bool second = false);

	Vector3 GetSkillFirePos();

	void ShowSkillEffect();
}
