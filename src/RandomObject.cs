/*
 * Holds a single integer Weight property with public get and set.
 */
using UnityEngine;

public class RandomObject
{
    public int Weight
    {
        get;
        set;
    }
}
