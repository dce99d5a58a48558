/*
 * Armor categories, numbered from 1 with None as the first.
 */
using UnityEngine;

public class Armor {
    public enum EArmorType
    {
        None = 1,
        LightArmor = 2,
        HeavyArmor = 3,
    }
}
