// Stand-in for what the game's operators keep on the server beside the accounts: the system notices, the gift codes and the GM's test wave path (ServiceData.json beside the server).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServer
{
	/// <summary>The data file in JSON (camelCase names, as the new-account file).</summary>
	public class ServiceData
	{
		public const string DefaultFileName = "ServiceData.json";

		public static string DefaultFile { get { return Path.Combine(AppContext.BaseDirectory, DefaultFileName); } }

		/// <summary>Pushed to every client at login (GS2C_NOTICE_INFO, one a notice).</summary>
		public List<Notice> Notices { get; set; } = new List<Notice>();
		/// <summary>Codes C2GS_EXCHANGE_CODE_REQ takes; each gives its items once to an account.</summary>
		public List<GiftCode> GiftCodes { get; set; } = new List<GiftCode>();
		/// <summary>The dead tide's path on the map ([x, y] pairs) that a GM's test wave (C2GS_DEADTIDE_TEST) walks.</summary>
		public List<float[]> DeadTideTestPath { get; set; } = new List<float[]>();

		/// <summary>The file's data, or none when there is no file.</summary>
		public static ServiceData Load(string file)
		{
			if (!File.Exists(file)) return new ServiceData();
			return JsonSerializer.Deserialize<ServiceData>(File.ReadAllText(file), Accounts.Json) ?? new ServiceData();
		}
	}

	public class Notice
	{
		public int Id { get; set; }
		/// <summary>At most 64 bytes of UTF-8 reach the client.</summary>
		public string Title { get; set; } = "";
		/// <summary>Unix seconds; the client lists the newest first.</summary>
		public long Time { get; set; }
		public string Content { get; set; } = "";
	}

	public class GiftCode
	{
		/// <summary>At most 16 bytes (the client sends 16, zero-padded).</summary>
		public string Code { get; set; } = "";
		public List<ItemStack> Items { get; set; } = new List<ItemStack>();
	}
}
