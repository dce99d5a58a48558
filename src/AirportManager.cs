/*
 * Empty class holding no state, with only a no-argument constructor.
 */
using UnityEngine;

public class AirportManager
{
	public AirportManager ()
	{
	}
}
