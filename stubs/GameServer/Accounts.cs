// Stand-in for the game servers' account store: in memory, keyed by platform and platform id, new accounts made from the new-account data file, kept in an accounts file when one is named.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GameServer
{
	/// <summary>
	/// Shared by the servers (and outliving a game server's stop and start). Thread-safe. Role ids
	/// and player ids are handed out in order, so each account has its own.
	/// </summary>
	public sealed class Accounts
	{
		public const string DefaultFileName = "NewAccount.json";

		public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
		{
			PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
			PropertyNameCaseInsensitive = true,
			WriteIndented = true,
			Converters = { new JsonStringEnumConverter() },
		};

		private readonly Dictionary<string, Account> byKey = new Dictionary<string, Account>();
		private readonly Dictionary<ulong, Account> byRole = new Dictionary<ulong, Account>();
		private ulong nextRoleId = 10001;
		private uint nextPlayerId = 100001;
		private readonly object saving = new object();
		private string saved;

		/// <summary>The accounts file (Read names it): null keeps the accounts in memory alone.</summary>
		public string DataFile { get; private set; }

		/// <summary>The state a new account starts from (copied for each).</summary>
		public AccountState NewAccount { get; private set; }

		public static string DefaultFile { get { return Path.Combine(AppContext.BaseDirectory, DefaultFileName); } }

		public Accounts(AccountState newAccount)
		{
			NewAccount = newAccount;
		}

		/// <summary>Reads the new-account data file (JSON of AccountState).</summary>
		public Accounts(string newAccountFile) : this(Load(newAccountFile))
		{
		}

		public static AccountState Load(string file)
		{
			AccountState state = JsonSerializer.Deserialize<AccountState>(File.ReadAllText(file), Json);
			if (state == null) throw new InvalidDataException(file + " holds no account");
			return state;
		}

		public int Count { get { lock (byKey) return byRole.Count; } }

		public Account Find(ushort platform, string platformId)
		{
			Account account;
			lock (byKey) byKey.TryGetValue(Key(platform, platformId), out account);
			return account;
		}

		public Account FindByRole(ulong roleId)
		{
			Account account;
			lock (byKey) byRole.TryGetValue(roleId, out account);
			return account;
		}

		/// <summary>The account of this platform and platform id, made from NewAccount if there is none yet.</summary>
		public Account Create(ushort platform, string platformId, long now)
		{
			lock (byKey)
			{
				Account account;
				if (byKey.TryGetValue(Key(platform, platformId), out account)) return account;
				AccountState state = Copy(NewAccount);
				if (state.EnterGameTime == 0) state.EnterGameTime = now;
				foreach (ResPointState p in state.ResourcePoints)
				{
					if (p.SafeStart < 0) p.SafeStart += now;
					if (p.FoodTime < 0) p.FoodTime += now;
				}
				if (state.DeadTide.BaseTime == 0) state.DeadTide.BaseTime = now;
				foreach (MercenaryState m in state.Mercenaries) if (m.Status == MercenaryStatus.Dying && m.DeathTime == 0) m.DeathTime = now;
				account = new Account(platform, platformId, nextRoleId++, nextPlayerId++, state);
				byKey[Key(platform, platformId)] = account;
				byRole[account.RoleId] = account;
				return account;
			}
		}

		/// <summary>From now on this platform and platform id also log in to the account, unless they log in to another already: the account they log in to.</summary>
		public Account Bind(ushort platform, string platformId, Account account)
		{
			lock (byKey)
			{
				byKey.TryAdd(Key(platform, platformId), account);
				return byKey[Key(platform, platformId)];
			}
		}

		/// <summary>The account is gone: no platform id logs in to it any more (the next login makes a new one).</summary>
		public void Remove(Account account)
		{
			lock (byKey)
			{
				byRole.Remove(account.RoleId);
				foreach (KeyValuePair<string, Account> entry in new List<KeyValuePair<string, Account>>(byKey))
				{
					if (entry.Value == account) byKey.Remove(entry.Key);
				}
			}
		}

		public List<Account> All()
		{
			lock (byKey) return new List<Account>(byRole.Values);
		}

		/// <summary>The accounts kept in the file, when it is there; from now on Save writes them to it.</summary>
		public void Read(string file)
		{
			DataFile = file;
			if (!File.Exists(file)) return;
			Kept kept = JsonSerializer.Deserialize<Kept>(File.ReadAllText(file), Json);
			lock (byKey)
			{
				foreach (Account account in kept.Accounts) byRole[account.RoleId] = account;
				foreach (KeyValuePair<string, ulong> login in kept.Logins) byKey[login.Key] = byRole[login.Value];
				nextRoleId = kept.NextRoleId;
				nextPlayerId = kept.NextPlayerId;
			}
		}

		/// <summary>Writes the accounts to the accounts file, if one is named and they changed since the last write.</summary>
		public void Save()
		{
			if (DataFile == null) return;
			lock (saving)
			{
				Kept kept = new Kept();
				List<Account> all;
				lock (byKey)
				{
					kept.NextRoleId = nextRoleId;
					kept.NextPlayerId = nextPlayerId;
					foreach (KeyValuePair<string, Account> entry in byKey) kept.Logins[entry.Key] = entry.Value.RoleId;
					all = new List<Account>(byRole.Values);
				}
				foreach (Account a in all)
				{
					lock (a) kept.Accounts.Add(new Account(a.Platform, a.PlatformId, a.RoleId, a.PlayerId, Copy(a.State)));
				}
				string json = JsonSerializer.Serialize(kept, Json);
				if (json == saved) return;
				File.WriteAllText(DataFile, json);
				saved = json;
			}
		}

		/// <summary>The accounts file: the accounts, the role id each platform and platform id logs in to, the next ids handed out.</summary>
		private sealed class Kept
		{
			public List<Account> Accounts { get; set; } = new List<Account>();
			public Dictionary<string, ulong> Logins { get; set; } = new Dictionary<string, ulong>();
			public ulong NextRoleId { get; set; }
			public uint NextPlayerId { get; set; }
		}

		public static AccountState Copy(AccountState state)
		{
			return JsonSerializer.Deserialize<AccountState>(JsonSerializer.Serialize(state, Json), Json);
		}

		private static string Key(ushort platform, string platformId)
		{
			return platform + "/" + platformId;
		}
	}
}
