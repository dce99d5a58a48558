/*
 * A serializable record of an ID, a money amount and a side.
 */
using System;

[Serializable]
public class GambleData
{
	public int ID;
	public int PourMoney;
	public int PourSide;
}
