// Stand-in for the game's server: what it keeps in memory, per account (login, session key, chosen server, the player's
// name, sex, newbie step, pets and team, items, coins, diamonds, energy, level, stage history, mails, sign-in), and the
// few rules that change it. Routes read and change it under the server's one lock.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public class OwnedPet
	{
		public string AutoId;
		public string PetId;
		public int Level;
		public int Exp;
		public int AtkAdded;
		public int HpAdded;
	}

	public class TeamSlot
	{
		public string TeamId;
		public string AutoId;
		public int Order;
		public bool Leader;
	}

	public class Mail
	{
		public string Id;
		/// <summary>"0" unread, "1" read.</summary>
		public string Flag = "0";
		public string Done = "0";
		public string Type;
		public string Sender;
		public string Title;
		public string Content;
		public string Time;
		/// <summary>The attachment [[item_id, amount]...] of a mail of type "2" (null: none); Flag "2" once taken.</summary>
		public JsonArray Bonus;
	}

	public class StageRecord
	{
		public string StageId;
		public int Star;
		public bool Current;
	}

	public class Account
	{
		public string UserId;
		public string UserName;
		public string Password;
		public string Mobile = "";
		public string Platform = "";
		/// <summary>The sign-in SDK's uid ("" for a name and password account).</summary>
		public string SdkUid = "";
		/// <summary>The session key answered at the last login; serversel must send it back.</summary>
		public string Key = "";
		/// <summary>The server chosen last ("0": none yet).</summary>
		public string LastSid = "0";
		public string Nickname = "";
		/// <summary>"0" until chosen, "1" male, "2" female.</summary>
		public string Sex = "0";
		/// <summary>The newbie guide's part done: 0 for a new account, then the part of what the client posts to clientuser/newbie
		/// (NewbieGuide; 4 once a captain is chosen), 14 past the guide.</summary>
		public int Newbie;
		public int Level = 1;
		public int Exp;
		public int Coins;
		public int Diamond;
		public int DiamondDebris;
		public int Energy;
		/// <summary>When the energy last counted up (it grows by one every Configparams[4] seconds up to the level's maximum).</summary>
		public DateTime EnergyTime = DateTime.UtcNow;
		public int Vip;
		public int BagSpaceAdded;
		/// <summary>The team positions bought (clientshop/unlock, PetRoutes): 7, then 6, then 5 open to the team's order.</summary>
		public int UnlockTimes;
		public int BuyEnergyTimes;
		public int BuyCoinTimes;
		/// <summary>The stages rushed today, with the times (the first 3 a day are free).</summary>
		public readonly Dictionary<string, int> Raids = new Dictionary<string, int>();
		/// <summary>The hours ("12", "18") whose energy gift was taken today.</summary>
		public readonly List<string> EnergyGifts = new List<string>();
		/// <summary>The day the daily counters (buy times, energy gifts) count for.</summary>
		public DateTime Day;
		public bool NewerBonusTaken;
		public bool FirstChargeTaken;
		public readonly List<string> CodesUsed = new List<string>();
		/// <summary>How many of the world news this account was given already.</summary>
		public int WorldNewsSeen;
		public int PvpScore;
		public int PvpTimes;
		public int PvpWins;
		public int PvpStreak;
		/// <summary>The money charged, as the client's TotleRMB ("0": never paid; only a test's own call changes it).</summary>
		public string ChargeMoney = "0";
		public readonly List<OwnedPet> Pets = new List<OwnedPet>();
		public readonly List<TeamSlot> Team = new List<TeamSlot>();
		/// <summary>Item id to amount, in the order they were first got.</summary>
		public readonly List<KeyValuePair<string, int>> Items = new List<KeyValuePair<string, int>>();
		public readonly List<string[]> Refits = new List<string[]>();
		public readonly List<StageRecord> Stages = new List<StageRecord>();
		public readonly List<string> MapBonus = new List<string>();
		public readonly List<Mail> Mails = new List<Mail>();
		/// <summary>Every pet id the player has owned (the picture book).</summary>
		public readonly List<string> Tujian = new List<string>();
		public int SevenDays;
		public bool SevenSignedToday;
		public int MonthDays;
		public bool MonthSignedToday;
		/// <summary>The stage last entered and the clear id answered for it.</summary>
		public string EntryStage = "";
		public string EntryHid = "";
		/// <summary>The activity maps entered on ActDay, with the times (ActMapRoutes).</summary>
		public readonly Dictionary<string, int> ActTimes = new Dictionary<string, int>();
		public DateTime ActDay;
		/// <summary>The expedition: the warships' unlocks and parts, today's expeditions (WarshipRoutes).</summary>
		public readonly WarshipState Warship = new WarshipState();
		/// <summary>Today's black market goods and refreshes (BagRoutes).</summary>
		public readonly BlackMarket Black = new BlackMarket();
		/// <summary>When each lottery's free draw was taken last (LotteryRoutes).</summary>
		public readonly LotteryState Lottery = new LotteryState();
		/// <summary>The fight records uploaded (BattleRoutes' recordsave): the form posted, a record a list.</summary>
		public readonly List<Dictionary<string, string>> FightRecords = new List<Dictionary<string, string>>();
		/// <summary>The arena's record and the ladder's matching and fights (PveRoutes, PvpRoutes).</summary>
		public readonly ArenaState Arena = new ArenaState();
		public readonly LadderState Ladder = new LadderState();
		/// <summary>The online awards, tasks and invites (AwardRoutes).</summary>
		public readonly AwardState Awards = new AwardState();

		/// <summary>How many of the item the bag holds (0: none).</summary>
		public int Held(string itemId)
		{
			KeyValuePair<string, int> i = Items.Find(x => x.Key == itemId);
			return i.Key == null ? 0 : i.Value;
		}

		/// <summary>The item's row as the client reads it: [item_id, amount held].</summary>
		public JsonArray ItemRow(string itemId)
		{
			return Routes.Strings(new string[] { itemId, Held(itemId).ToString() });
		}
	}

	public class State
	{
		readonly Server server;
		readonly Dictionary<string, Account> byId = new Dictionary<string, Account>();
		readonly Dictionary<string, Account> byName = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, Account> bySdk = new Dictionary<string, Account>();
		/// <summary>The server's random (drops, draws).</summary>
		public readonly Random Random = new Random();
		/// <summary>The server's local time (a test may set it): the day of the daily counters, the hours of the energy gifts.</summary>
		public Func<DateTime> Clock = () => DateTime.Now;
		/// <summary>The fights of the ladder, the arena and the world boss (FightModeRoutes).</summary>
		public readonly FightModes Modes = new FightModes();
		/// <summary>The world news: the seed's, then what happens on the server.</summary>
		public readonly List<string> WorldNews = new List<string>();
		int nextUser = 100001;
		int nextPet = 1;
		int nextMail = 1;
		int nextGuest = 1;
		int nextHid = 1;

		public State(Server server)
		{
			this.server = server;
			foreach (JsonNode n in (JsonArray)server.Seed["worldnews"])
			{
				WorldNews.Add((string)n);
			}
			foreach (JsonNode p in (JsonArray)server.Seed["players"])
			{
				Account a = Create((string)p["name"], (string)p["password"], "", "test");
				a.Nickname = (string)p["nickname"];
				a.Sex = (string)p["sex"];
				a.Newbie = (int)p["newbie"];
				a.Level = (int)p["level"];
				a.Exp = (int)p["exp"];
				a.Vip = (int)p["vip"];
				a.Coins = (int)p["coins"];
				a.Diamond = (int)p["diamond"];
				a.Energy = (int)p["energy"];
				a.PvpScore = (int)p["pvp"]["score"];
				a.PvpTimes = (int)p["pvp"]["times"];
				a.PvpWins = (int)p["pvp"]["wins"];
				a.PvpStreak = (int)p["pvp"]["streak"];
				a.Items.Clear();
				foreach (JsonNode item in (JsonArray)p["items"])
				{
					AddItem(a, (string)item[0], int.Parse((string)item[1]));
				}
				List<OwnedPet> pets = new List<OwnedPet>();
				foreach (JsonNode pet in (JsonArray)p["pets"])
				{
					pets.Add(AddPet(a, (string)pet[0], (int)pet[1]));
				}
				foreach (JsonNode st in (JsonArray)p["stages"])
				{
					a.Stages.Add(new StageRecord { StageId = (string)st[0], Star = (int)st[1] });
				}
				if (p["warship"] != null) WarshipRoutes.Load(a.Warship, p["warship"]);
				JsonArray teams = (JsonArray)p["teams"];
				for (int t = 0; t < teams.Count; t++)
				{
					JsonArray team = (JsonArray)teams[t];
					for (int i = 0; i < team.Count; i++)
					{
						a.Team.Add(new TeamSlot { TeamId = (t + 1).ToString(), AutoId = pets[(int)team[i]].AutoId, Order = i + 1, Leader = i == 0 });
					}
				}
			}
			PveRoutes.Load(this, server.Seed["arena"]);
			PvpRoutes.Load(this, server.Seed["ladder"]);
		}

		/// <summary>Every account, by userid.</summary>
		public IEnumerable<Account> Accounts { get { return byId.Values; } }

		public Account FindById(string userId)
		{
			Account a;
			return userId != null && byId.TryGetValue(userId, out a) ? a : null;
		}

		/// <summary>The account that logs in with this name (names are not case sensitive).</summary>
		public Account FindByName(string name)
		{
			Account a;
			return !string.IsNullOrEmpty(name) && byName.TryGetValue(name, out a) ? a : null;
		}

		public Account FindBySdk(string platform, string uid)
		{
			Account a;
			return bySdk.TryGetValue(platform + "|" + uid, out a) ? a : null;
		}

		/// <summary>A new account with the seed's starting coins, diamonds, energy, items and welcome mail.</summary>
		public Account Create(string name, string password, string mobile, string platform)
		{
			Account a = new Account { UserId = (nextUser++).ToString(), UserName = name, Password = password, Mobile = mobile ?? "", Platform = platform ?? "", Day = Clock().Date };
			JsonArray param = (JsonArray)server.Seed["tables"]["Configparams"][0];
			a.Coins = int.Parse((string)param[0]);
			a.Diamond = int.Parse((string)param[1]);
			a.Energy = MaxEnergy(a);
			JsonObject start = (JsonObject)server.Seed["account"];
			foreach (JsonNode item in (JsonArray)start["items"])
			{
				AddItem(a, (string)item[0], int.Parse((string)item[1]));
			}
			JsonObject mail = (JsonObject)start["mail"];
			a.Mails.Add(new Mail { Id = (nextMail++).ToString(), Type = (string)mail["msg_type"], Sender = (string)mail["sender"], Title = (string)mail["title"], Content = (string)mail["content"], Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
			byId[a.UserId] = a;
			if (!string.IsNullOrEmpty(name))
			{
				byName[name] = a;
			}
			return a;
		}

		/// <summary>A new account for the sign-in SDK's uid: it logs in through user/sdklogin only, until user/bind gives it a name.</summary>
		public Account CreateSdk(string platform, string uid)
		{
			Account a = Create(null, "", "", platform);
			a.UserName = uid;
			a.SdkUid = uid;
			bySdk[platform + "|" + uid] = a;
			return a;
		}

		/// <summary>Gives an account the name and password it logs in with (user/bind).</summary>
		public void Bind(Account a, string name, string password, string mobile)
		{
			if (!string.IsNullOrEmpty(a.UserName) && byName.ContainsKey(a.UserName) && byName[a.UserName] == a)
			{
				byName.Remove(a.UserName);
			}
			a.UserName = name;
			a.Password = password;
			if (!string.IsNullOrEmpty(mobile))
			{
				a.Mobile = mobile;
			}
			byName[name] = a;
		}

		/// <summary>A quick ("rush") account's name: guest1, guest2... not taken yet.</summary>
		public string GuestName()
		{
			string name;
			do
			{
				name = "guest" + nextGuest++;
			}
			while (byName.ContainsKey(name));
			return name;
		}

		/// <summary>A new session key: the one the client must send back in serversel.</summary>
		public string NewKey(Account a)
		{
			byte[] b = new byte[16];
			Random.NextBytes(b);
			a.Key = Convert.ToHexString(b).ToLowerInvariant();
			return a.Key;
		}

		public string NewMailId()
		{
			return (nextMail++).ToString();
		}

		public string NewHid()
		{
			return (nextHid++).ToString();
		}

		public bool NicknameTaken(string nickname, Account except)
		{
			foreach (Account a in byId.Values)
			{
				if (a != except && a.Nickname == nickname)
				{
					return true;
				}
			}
			return false;
		}

		public OwnedPet AddPet(Account a, string petId, int level)
		{
			OwnedPet p = new OwnedPet { AutoId = (nextPet++).ToString(), PetId = petId, Level = level };
			a.Pets.Add(p);
			if (!a.Tujian.Contains(petId))
			{
				a.Tujian.Add(petId);
			}
			return p;
		}

		public void AddItem(Account a, string itemId, int amount)
		{
			for (int i = 0; i < a.Items.Count; i++)
			{
				if (a.Items[i].Key == itemId)
				{
					a.Items[i] = new KeyValuePair<string, int>(itemId, a.Items[i].Value + amount);
					return;
				}
			}
			a.Items.Add(new KeyValuePair<string, int>(itemId, amount));
		}

		/// <summary>One row of [item_id, amount, weight...] drawn by weight with the server's random.</summary>
		public JsonArray Draw(JsonArray rows)
		{
			int total = 0;
			foreach (JsonNode row in rows) total += int.Parse((string)row[2]);
			int at = Random.Next(total);
			foreach (JsonNode row in rows)
			{
				at -= int.Parse((string)row[2]);
				if (at < 0) return (JsonArray)row;
			}
			return (JsonArray)rows[rows.Count - 1];
		}

		/// <summary>The seed's row of a system table whose first column is id (null when there is none).</summary>
		public JsonArray Row(string table, string id)
		{
			foreach (JsonNode row in (JsonArray)server.Seed["tables"][table])
			{
				if ((string)row[0] == id)
				{
					return (JsonArray)row;
				}
			}
			return null;
		}

		/// <summary>The pet's fight value: its attack plus its life at its level, as the client's PlayerConfig.CaculateValue counts them.</summary>
		public int Fight(OwnedPet p)
		{
			JsonArray row = Row("Pet", p.PetId);
			if (row == null)
			{
				return 0;
			}
			return Value(row, 15, p.Level) + Value(row, 18, p.Level) + p.AtkAdded + p.HpAdded;
		}

		static int Value(JsonArray row, int at, int level)
		{
			double a = double.Parse((string)row[at], System.Globalization.CultureInfo.InvariantCulture);
			double b = double.Parse((string)row[at + 1], System.Globalization.CultureInfo.InvariantCulture);
			double c = double.Parse((string)row[at + 2], System.Globalization.CultureInfo.InvariantCulture);
			return (int)Math.Floor(a * level * level + b * level + c);
		}

		public int MaxEnergy(Account a)
		{
			JsonArray row = Row("Level", a.Level.ToString());
			return row == null ? 0 : int.Parse((string)row[1]);
		}

		int EnergySeconds()
		{
			return int.Parse((string)server.Seed["tables"]["Configparams"][0][4]);
		}

		/// <summary>Counts up the energy that time has given back; answers the seconds until the next point (0 when full).</summary>
		public int RefreshEnergy(Account a)
		{
			int gap = EnergySeconds();
			int max = MaxEnergy(a);
			DateTime now = DateTime.UtcNow;
			if (a.Energy >= max || gap <= 0)
			{
				a.EnergyTime = now;
				return 0;
			}
			int gained = (int)((now - a.EnergyTime).TotalSeconds / gap);
			if (gained > 0)
			{
				a.Energy = Math.Min(max, a.Energy + gained);
				a.EnergyTime = a.EnergyTime.AddSeconds(gained * gap);
			}
			if (a.Energy >= max)
			{
				a.EnergyTime = now;
				return 0;
			}
			return Math.Max(1, gap - (int)(now - a.EnergyTime).TotalSeconds);
		}

		/// <summary>Starts the account's day afresh when the date changed: nothing bought, no energy gift taken, not signed in
		/// yet (and in a new month, no day of the monthly sign-in).</summary>
		public void Today(Account a)
		{
			DateTime today = Clock().Date;
			if (a.Day != today)
			{
				if (a.Day.Year != today.Year || a.Day.Month != today.Month)
				{
					a.MonthDays = 0;
				}
				a.SevenSignedToday = false;
				a.MonthSignedToday = false;
				a.Day = today;
				a.BuyCoinTimes = 0;
				a.BuyEnergyTimes = 0;
				a.EnergyGifts.Clear();
				a.Raids.Clear();
			}
		}

		/// <summary>The seed's VIP row of the account: [buy_arena_times, buy_coin_times, buy_energy_times, ...].</summary>
		public JsonArray Vip(Account a)
		{
			return (JsonArray)((JsonArray)server.Seed["tables"]["Configvip"])[a.Vip];
		}

		/// <summary>Gives the account a bonus [[item_id, amount]...]: coins (1), diamonds (2) and energy (3) to its basic
		/// row, a pet (a Res row of type 1) once for each of the amount, other items to its bag. Answers what the client's
		/// gift readers take: basic, pet (the new pets), item (the new amounts of the items given) and get_bonus.</summary>
		public JsonObject Give(Account a, JsonArray bonus)
		{
			JsonArray pets = new JsonArray();
			JsonArray items = new JsonArray();
			foreach (JsonNode b in bonus)
			{
				string id = (string)b[0];
				int amount = int.Parse((string)b[1]);
				JsonArray res = Row("Res", id);
				if (id == "1") a.Coins += amount;
				else if (id == "2") a.Diamond += amount;
				else if (id == "3") a.Energy += amount;
				else if (res != null && (string)res[2] == "1")
				{
					for (int i = 0; i < amount; i++)
					{
						OwnedPet p = AddPet(a, id, 1);
						pets.Add(Routes.Strings(new string[] { p.AutoId, p.PetId, "1", "0", Fight(p).ToString(), "0", "0" }));
					}
				}
				else
				{
					AddItem(a, id, amount);
					items.Add(a.ItemRow(id));
				}
			}
			JsonObject o = Routes.Ok();
			o["basic"] = UserRoutes.Basic(server, a);
			o["pet"] = pets;
			o["item"] = items;
			o["get_bonus"] = bonus.DeepClone();
			return o;
		}

		/// <summary>Adds the player's experience; each level's row of Level gives the experience that levels up.</summary>
		public void AddExp(Account a, int exp)
		{
			a.Exp += exp;
			JsonArray row;
			while ((row = Row("Level", a.Level.ToString())) != null && Row("Level", (a.Level + 1).ToString()) != null && a.Exp >= int.Parse((string)row[3]))
			{
				a.Exp -= int.Parse((string)row[3]);
				a.Level++;
			}
		}

		/// <summary>The stars of the account's stage record (its stage_star has a bit for each condition met).</summary>
		public static int Stars(int stageStar)
		{
			return (stageStar & 1) + (stageStar >> 1 & 1) + (stageStar >> 2 & 1);
		}

		public StageRecord Cleared(Account a, string stageId)
		{
			return a.Stages.Find(st => st.StageId == stageId);
		}

		public void SpendEnergy(Account a, int amount)
		{
			RefreshEnergy(a);
			if (a.Energy >= MaxEnergy(a))
			{
				a.EnergyTime = DateTime.UtcNow;
			}
			a.Energy -= amount;
		}
	}
}
