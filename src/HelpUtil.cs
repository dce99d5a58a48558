/*
 * Static helpers for display text and item bookkeeping: clock, compact-time, percent, size, star
 * and player-code strings; merging DropItem lists into item-type-to-count maps and applying such
 * maps to PlayerData; a cost scaled from remaining time; and an in-place descending sort.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class HelpUtil
{
	public static string FormatTime(int sec)
	{
		StringBuilder sb = new StringBuilder();
		FormatTime(sec, ref sb);
		return sb.ToString();
	}

	public static string FormatTime(int sec, int wordId)
	{
		return string.Format(Language.Instance.GetWord(wordId), FormatTime(sec));
	}

	public static void FormatTime(int sec, ref StringBuilder sb)
	{
		if (sb == null)
		{
			sb = new StringBuilder();
		}
		// Clears the builder so a reused one holds only this result; a null one is replaced and
		// returned through ref.
		sb.Length = 0;
		if (sec < 0)
		{
			sec = 0;
		}
		// Example: 3725 gives 1, 2 and 5, printed 01:02:05; hours have no cap, so 360000 prints
		// 100:00:00.
		int hour = sec / 3600;
		int min = sec % 3600 / 60;
		int second = sec % 60;
		if (hour < 10)
		{
			sb.Append('0');
		}
		sb.Append(hour);
		sb.Append(':');
		if (min < 10)
		{
			sb.Append('0');
		}
		sb.Append(min);
		sb.Append(':');
		if (second < 10)
		{
			sb.Append('0');
		}
		sb.Append(second);
	}

	public static string FormatTimeText2(int sec)
	{
		if (sec < 0)
		{
			sec = 0;
		}
		int day = sec / GameDefine.Day2Second;
		int hour = sec % GameDefine.Day2Second / 3600;
		int min = sec % 3600 / 60;
		int second = sec % 60;
		// Only the two largest units show, unpadded: 125 s gives 2m 5s.
		if (day > 0)
		{
			return string.Format("{0}d {1}h", day, hour);
		}
		if (hour > 0)
		{
			return string.Format("{0}h {1}m", hour, min);
		}
		return string.Format("{0}m {1}s", min, second);
	}

	public static string FormatPercent(float val)
	{
		return Mathf.RoundToInt(val * 100f) + "%";
	}

	public static string FormatSize(long size)
	{
		if (size < 1024)
		{
			return size + "Bytes";
		}
		else if (size < 1048576)
		{
			// Integer division truncates: 1536 gives 1KB.
			return size / 1024 + "KB";
		}
		else
		{
			return size / 1024 / 1024 + "M";
		}
	}

	public static string GetAmounts(int amounts)
	{
		if (amounts <= 0)
		{
			// Guards new string, which throws on a negative count.
			return string.Empty;
		}
		return new string('★', amounts);
	}

	public static string PlayerCode(ulong roleId)
	{
		// Keeps the last ten decimal digits, zero-padded: 12345 gives 0000012345, 98765432101
		// gives 8765432101.
		return (roleId % (ulong)10000000000).ToString().PadLeft(10, '0');
	}

	public static int CD2Oil(int restTime, float c1, int c2)
	{
		if (restTime <= 0)
		{
			return 0;
		}
		// Rounds up before scaling: restTime 10, c1 0.25, c2 3 gives ceil(2.5) = 3, times 3 = 9.
		return Mathf.CeilToInt(restTime * c1) * c2;
	}

	public static Dictionary<int, int> ConvertItem(List<DropItem> items)
	{
		Dictionary<int, int> result = new Dictionary<int, int>();
		foreach (DropItem item in items)
		{
			if (result.ContainsKey(item.nItemType))
			{
				result[item.nItemType] += item.nItemNum;
			}
			else
			{
				result[item.nItemType] = item.nItemNum;
			}
		}
		return result;
	}

	public static void ConvertItem(ref Dictionary<int, int> all, Dictionary<int, int> items)
	{
		if (all == null)
		{
			all = new Dictionary<int, int>();
		}
		foreach (KeyValuePair<int, int> pair in items)
		{
			if (all.ContainsKey(pair.Key))
			{
				all[pair.Key] += pair.Value;
			}
			else
			{
				all[pair.Key] = pair.Value;
			}
		}
	}

	public static void AddItem(Dictionary<int, int> items)
	{
		foreach (KeyValuePair<int, int> pair in items)
		{
			// Keys 1 to 5 and 9901 change BasicData fields by any sign; any other key is an item:
			// a negative amount goes to UseItem as a positive count, a positive one adds to an
			// existing entry or creates one, and zero on a new key does nothing.
			if (pair.Key == 1)
			{
				PlayerData.Instance.BasicData.Money += pair.Value;
			}
			else if (pair.Key == 2)
			{
				PlayerData.Instance.BasicData.Oil += pair.Value;
			}
			else if (pair.Key == 3)
			{
				PlayerData.Instance.BasicData.Food += pair.Value;
			}
			else if (pair.Key == 4)
			{
				PlayerData.Instance.BasicData.Bullets += pair.Value;
			}
			else if (pair.Key == 5)
			{
				PlayerData.Instance.BasicData.PlaneOil += pair.Value;
			}
			else if (pair.Key == 9901)
			{
				PlayerData.Instance.BasicData.People += pair.Value;
			}
			else if (pair.Value < 0)
			{
				PlayerData.Instance.UseItem(pair.Key, -pair.Value);
			}
			else if (PlayerData.Instance.ItemDic.ContainsKey(pair.Key))
			{
				PlayerData.Instance.ItemDic[pair.Key].Count += pair.Value;
			}
			else if (pair.Value > 0)
			{
				PlayerData.Instance.ItemDic[pair.Key] = new ItemData(pair.Key, 1, 0, 255, string.Empty);
				PlayerData.Instance.ItemDic[pair.Key].Count = pair.Value;
			}
		}
	}

	public static void Bubble(ref int[] arr)
	{
		// Descending bubble sort: each pass moves the smallest remaining value to index i, so
		// {3,1,2} becomes {3,2,1}.
		for (int i = arr.Length - 1; i > 0; i--)
		{
			for (int j = 0; j < i; j++)
			{
				if (arr[j] < arr[j + 1])
				{
					int temp = arr[j];
					arr[j] = arr[j + 1];
					arr[j + 1] = temp;
				}
			}
		}
	}
}
