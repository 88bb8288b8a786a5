// Stand-in for the game's server: the pets of the bag API (BasicConfig.ClientBagApi, "/clientbag": upgrade, evolution,
// refit, decompose, compose, team) and the team positions bought in the shop API (ClientShopApi "/clientshop/unlock"),
// as the client's PetPropertyController, UIPetListPanelControlls, QuickHeCheng, HeChengNum, UIPetTeamControlls and
// PveTeamChangeControlls post them. The rules come from the seed's tables (Pet, Petexp, Petevo, Petmeterial, Part,
// Petdecompose, Compose, Level, Configunlock, and its "decompose" rewards) and the account's pets, team, items and parts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

namespace GameServer
{
	static class PetRoutes
	{
		public static void Add(Server s)
		{
			s.Route("/clientbag/upgrade", r => Routes.With(s, r, a => Upgrade(s, r, a)));
			s.Route("/clientbag/evolution", r => Routes.With(s, r, a => Evolution(s, r, a)));
			s.Route("/clientbag/refit", r => Routes.With(s, r, a => Refit(s, r, a)));
			s.Route("/clientbag/decompose", r => Routes.With(s, r, a => Decompose(s, r, a)));
			s.Route("/clientbag/compose", r => Routes.With(s, r, a => Compose(s, r, a)));
			s.Route("/clientbag/team", r => Routes.With(s, r, a => Team(s, r, a)));
			s.Route("/clientshop/unlock", r => Routes.With(s, r, a => Unlock(s, a)));
		}

		// userid, upid, items (the material pets' auto ids, by commas) -> basic, pet [the pet's row], pet_remove [the
		// materials], item_remove [the parts they wore, back in the bag: item_id, amount], type (drawn from the seed's
		// "upgrade"; "normal" for a strengthening) (PetPropertyController.UpgradeSubmit). Pets of pet_type 1-2 give
		// experience (exp_value x level, a fifth more with the same main property, times the type's factor) and the
		// levels it reaches by Petexp, for level x star x 50 coins each; pets of type 3 or 4 add their exp_value x level
		// to attack or life up to the pet's limits, for level x star x 100 each.
		static string Upgrade(Server s, Request r, Account a)
		{
			OwnedPet pet = Find(a, r["upid"]);
			if (pet == null)
			{
				return Routes.Fail(1, "宠物不存在");
			}
			List<OwnedPet> materials = new List<OwnedPet>();
			foreach (string id in r["items"].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				OwnedPet m = Find(a, id);
				if (m == null || m == pet || materials.Contains(m))
				{
					return Routes.Fail(1, "材料宠物不存在");
				}
				if (InTeam(a, m.AutoId))
				{
					return Routes.Fail(1, "队伍中的宠物不能作为材料");
				}
				materials.Add(m);
			}
			if (materials.Count == 0)
			{
				return Routes.Fail(1, "请选择材料宠物");
			}
			JsonArray sys = s.State.Row("Pet", pet.PetId);
			bool property = Type(s, materials[0]) >= 3;
			foreach (OwnedPet m in materials)
			{
				int type = Type(s, m);
				if ((type >= 3) != property || type > 4)
				{
					return Routes.Fail(1, "材料宠物不能混用");
				}
			}
			int max = int.Parse((string)sys[3]);
			if (!property && pet.Level >= max)
			{
				return Routes.Fail(1, "宠物已经满级");
			}
			int coins = pet.Level * Star(s, pet.PetId) * (property ? 100 : 50) * materials.Count;
			if (a.Coins < coins)
			{
				return Routes.Fail(1, "金币不足");
			}
			a.Coins -= coins;
			JsonArray luck = property ? new JsonArray("normal", "1", "1") : s.State.Draw((JsonArray)s.Seed["upgrade"]);
			float factor = float.Parse((string)luck[1], CultureInfo.InvariantCulture);
			foreach (OwnedPet m in materials)
			{
				JsonArray msys = s.State.Row("Pet", m.PetId);
				float value = float.Parse((string)msys[13], CultureInfo.InvariantCulture) * m.Level;
				if (!property)
				{
					pet.Exp += (int)Math.Floor(((string)msys[5] == (string)sys[5] ? value * 1.2f : value) * factor);
				}
				else if (Type(s, m) == 3)
				{
					pet.AtkAdded = Math.Min(int.Parse((string)sys[32]), pet.AtkAdded + (int)value);
				}
				else
				{
					pet.HpAdded = Math.Min(int.Parse((string)sys[33]), pet.HpAdded + (int)value);
				}
			}
			// as the client's preview counts them: a level is passed when the experience is more than it needs
			JsonArray need;
			while (pet.Level < max && (need = ExpRow(s, (string)sys[4], pet.Level)) != null && pet.Exp > int.Parse((string)need[2]))
			{
				pet.Exp -= int.Parse((string)need[2]);
				pet.Level++;
			}
			if (pet.Level >= max)
			{
				pet.Exp = 0;
			}
			JsonArray removed = new JsonArray();
			JsonArray parts = new JsonArray();
			foreach (OwnedPet m in materials)
			{
				a.Pets.Remove(m);
				removed.Add(m.AutoId);
				foreach (string[] part in a.Refits.FindAll(p => p[1] == m.AutoId))
				{
					s.State.AddItem(a, part[2], 1);
					parts.Add(a.ItemRow(part[2]));
				}
				a.Refits.RemoveAll(p => p[1] == m.AutoId);
			}
			JsonObject o = Routes.Ok();
			o["basic"] = UserRoutes.Basic(s, a);
			o["pet"] = new JsonArray(PetRow(s, pet));
			o["pet_remove"] = removed;
			o["item_remove"] = parts;
			o["type"] = (string)luck[0];
			return Routes.Text(o);
		}

		// userid, upid, eid (the Petevo row) -> basic, pet [the pet's row, now the target pet], pet_remove [the material
		// pets], item [the material items: item_id, amount left] (PetPropertyController.EvolutionSubmit). The pet must be
		// the row's pet at its max level; it takes the row's coins and the Petmeterial row's materials (one of each id:
		// a pet of that id out of every team, or an item); level_retain "1" keeps the level, else it starts at 1.
		static string Evolution(Server s, Request r, Account a)
		{
			OwnedPet pet = Find(a, r["upid"]);
			JsonArray evo = s.State.Row("Petevo", r["eid"]);
			if (pet == null || evo == null || (string)evo[1] != pet.PetId)
			{
				return Routes.Fail(1, "该宠物无法进化");
			}
			JsonArray sys = s.State.Row("Pet", pet.PetId);
			if (pet.Level < int.Parse((string)sys[3]))
			{
				return Routes.Fail(1, "宠物未达到满级，无法进化");
			}
			int coins = int.Parse((string)evo[4]);
			if (a.Coins < coins)
			{
				return Routes.Fail(1, "金币不足");
			}
			List<OwnedPet> pets = new List<OwnedPet>();
			Dictionary<string, int> items = new Dictionary<string, int>();
			JsonArray meterial = s.State.Row("Petmeterial", (string)evo[0]);
			foreach (JsonNode n in meterial == null ? new JsonArray() : (JsonArray)meterial[1])
			{
				string id = (string)n;
				JsonArray res = s.State.Row("Res", id);
				if (res != null && (string)res[2] == "1")
				{
					OwnedPet m = a.Pets.Find(p => p.PetId == id && p != pet && !pets.Contains(p) && !InTeam(a, p.AutoId));
					if (m == null)
					{
						return Routes.Fail(1, "进化材料不足，无法进化");
					}
					pets.Add(m);
				}
				else
				{
					items[id] = (items.ContainsKey(id) ? items[id] : 0) + 1;
					if (a.Held(id) < items[id])
					{
						return Routes.Fail(1, "进化材料不足，无法进化");
					}
				}
			}
			a.Coins -= coins;
			JsonArray removed = new JsonArray();
			foreach (OwnedPet m in pets)
			{
				a.Pets.Remove(m);
				removed.Add(m.AutoId);
			}
			JsonArray left = new JsonArray();
			foreach (KeyValuePair<string, int> item in items)
			{
				s.State.AddItem(a, item.Key, -item.Value);
				left.Add(a.ItemRow(item.Key));
			}
			pet.PetId = (string)evo[2];
			int max = int.Parse((string)s.State.Row("Pet", pet.PetId)[3]);
			if ((string)evo[3] == "1")
			{
				pet.Level = Math.Min(pet.Level, max);
			}
			else
			{
				pet.Level = 1;
				pet.Exp = 0;
			}
			if (!a.Tujian.Contains(pet.PetId))
			{
				a.Tujian.Add(pet.PetId);
			}
			JsonObject o = Routes.Ok();
			o["basic"] = UserRoutes.Basic(s, a);
			o["pet"] = new JsonArray(PetRow(s, pet));
			o["pet_remove"] = removed;
			o["item"] = left;
			return Routes.Text(o);
		}

		// userid, upid, rid (a part of the bag) -> pet [the pet's row], item [the part fitted and the one it took off:
		// item_id, amount in the bag], refit_part [auto_part_id, auto_pet_id, part_id] (PetPropertyController.RefitSubmit).
		// The part's type is one of the pet's refit_position_num positions; a part of the same type already on the pet
		// comes off into the bag, and the new one takes its place (the same auto_part_id, as LoadData.ReLoadRefitList
		// replaces it).
		static string Refit(Server s, Request r, Account a)
		{
			OwnedPet pet = Find(a, r["upid"]);
			if (pet == null)
			{
				return Routes.Fail(1, "宠物不存在");
			}
			string rid = r["rid"];
			JsonArray part = s.State.Row("Part", rid);
			if (part == null || a.Held(rid) < 1)
			{
				return Routes.Fail(1, "没有这个改装部件");
			}
			int type = int.Parse((string)part[1]);
			if (type < 1 || type > int.Parse((string)s.State.Row("Pet", pet.PetId)[12]))
			{
				return Routes.Fail(1, "该宠物没有这个改装位");
			}
			if ((string)part[3] != "0" && (string)part[3] != pet.PetId)
			{
				return Routes.Fail(1, "该部件不能装在这只宠物上");
			}
			JsonArray items = new JsonArray();
			string[] fitted = a.Refits.Find(p => p[1] == pet.AutoId && (string)s.State.Row("Part", p[2])[1] == (string)part[1]);
			if (fitted == null)
			{
				int next = 1;
				foreach (Account other in s.State.Accounts)
				{
					foreach (string[] p in other.Refits)
					{
						next = Math.Max(next, int.Parse(p[0]) + 1);
					}
				}
				fitted = new string[] { next.ToString(), pet.AutoId, rid };
				a.Refits.Add(fitted);
			}
			else
			{
				s.State.AddItem(a, fitted[2], 1);
				items.Add(a.ItemRow(fitted[2]));
				fitted[2] = rid;
			}
			s.State.AddItem(a, rid, -1);
			items.Insert(0, a.ItemRow(rid));
			JsonObject o = Routes.Ok();
			o["pet"] = new JsonArray(PetRow(s, pet));
			o["item"] = items;
			o["refit_part"] = new JsonArray(Routes.Strings(fitted));
			return Routes.Text(o);
		}

		// userid, upids (auto ids, by |) -> basic, pet [], item [item_id, amount now], get_items [pet_id, item_id, amount,
		// type ("4": coins)] (UIPetListPanelControlls.ChaiJiePet, which drops the pets itself). Up to 6 pets of the
		// Petdecompose list, in no team, wearing no part; each gives the seed's "decompose" item for its star, or coins:
		// its sell price (Res price) times its level.
		static string Decompose(Server s, Request r, Account a)
		{
			string[] ids = r["upids"].Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
			if (ids.Length == 0)
			{
				return Routes.Fail(1, "请先选择要拆解的宠物");
			}
			if (ids.Length > 6)
			{
				return Routes.Fail(1, "一次最多拆解6只宠物");
			}
			JsonArray allowed = (JsonArray)s.Seed["tables"]["Petdecompose"][0];
			List<OwnedPet> pets = new List<OwnedPet>();
			foreach (string id in ids)
			{
				OwnedPet p = Find(a, id);
				if (p == null || pets.Contains(p))
				{
					return Routes.Fail(1, "宠物不存在");
				}
				bool listed = false;
				foreach (JsonNode n in allowed)
				{
					listed |= (string)n == p.PetId;
				}
				if (!listed || InTeam(a, p.AutoId) || a.Refits.Exists(f => f[1] == p.AutoId))
				{
					return Routes.Fail(1, "该宠物不能拆解");
				}
				pets.Add(p);
			}
			JsonObject rewards = (JsonObject)s.Seed["decompose"];
			JsonArray got = new JsonArray();
			List<string> changed = new List<string>();
			foreach (OwnedPet p in pets)
			{
				JsonArray res = s.State.Row("Res", p.PetId);
				JsonNode reward = rewards[(string)res[3]];
				if (reward == null)
				{
					int coins = int.Parse((string)res[4]) * p.Level;
					a.Coins += coins;
					got.Add(Routes.Strings(new string[] { p.PetId, "1", coins.ToString(), "4" }));
				}
				else
				{
					string item = (string)reward[0];
					s.State.AddItem(a, item, int.Parse((string)reward[1]));
					if (!changed.Contains(item))
					{
						changed.Add(item);
					}
					got.Add(Routes.Strings(new string[] { p.PetId, item, (string)reward[1], (string)s.State.Row("Res", item)[2] }));
				}
				a.Pets.Remove(p);
			}
			JsonArray items = new JsonArray();
			foreach (string item in changed)
			{
				items.Add(a.ItemRow(item));
			}
			JsonObject o = Routes.Ok();
			o["basic"] = UserRoutes.Basic(s, a);
			o["pet"] = new JsonArray();
			o["item"] = items;
			o["get_items"] = got;
			return Routes.Text(o);
		}

		// userid, fids (fragment_times, by |) -> basic, pet [the pets made], item [the fragments left and the items made:
		// item_id, amount] (QuickHeCheng.ComposeItems, HeChengNum.ComposeItems). Each time takes the Compose row's
		// fragments and makes its item: a pet (a Res row of type 1) at level 1, or one more of the item.
		static string Compose(Server s, Request r, Account a)
		{
			List<KeyValuePair<JsonArray, int>> wanted = new List<KeyValuePair<JsonArray, int>>();
			foreach (string fid in r["fids"].Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int at = fid.LastIndexOf('_');
				JsonArray row = null;
				int times;
				if (at > 0)
				{
					foreach (JsonNode n in (JsonArray)s.Seed["tables"]["Compose"])
					{
						if ((string)n[1] == fid.Substring(0, at)) row = (JsonArray)n;
					}
				}
				if (row == null || !int.TryParse(fid.Substring(at + 1), out times) || times < 1)
				{
					return Routes.Fail(1, "请选择合成数量");
				}
				if (a.Held((string)row[1]) < times * int.Parse((string)row[2]))
				{
					return Routes.Fail(1, "碎片不足，无法合成");
				}
				wanted.Add(new KeyValuePair<JsonArray, int>(row, times));
			}
			if (wanted.Count == 0)
			{
				return Routes.Fail(1, "请选择合成数量");
			}
			JsonArray pets = new JsonArray();
			JsonArray items = new JsonArray();
			foreach (KeyValuePair<JsonArray, int> w in wanted)
			{
				string made = (string)w.Key[0];
				string frag = (string)w.Key[1];
				s.State.AddItem(a, frag, -w.Value * int.Parse((string)w.Key[2]));
				items.Add(a.ItemRow(frag));
				if ((string)s.State.Row("Res", made)[2] == "1")
				{
					for (int i = 0; i < w.Value; i++)
					{
						pets.Add(PetRow(s, s.State.AddPet(a, made, 1)));
					}
				}
				else
				{
					s.State.AddItem(a, made, w.Value);
					items.Add(a.ItemRow(made));
				}
			}
			JsonObject o = Routes.Ok();
			o["basic"] = UserRoutes.Basic(s, a);
			o["pet"] = pets;
			o["item"] = items;
			return Routes.Text(o);
		}

		// userid, team ([{team_id, team: [[auto_pet_id, order, leader "1"/"0"]...]}...], the teams the screen changed)
		// -> team [team_id, auto_pet_id, order, leader] of every team (UIPetTeamControlls.TeamUpDate,
		// PveTeamChangeControlls.TeamUpDate, read by LoadData.LoadTeamList). Each team sent replaces the one kept: teams 1
		// to 4, each with its own pets, one leader, orders 1-4 and 8 (7, 6 and 5 as clientshop/unlock opens them), all
		// within the player level's leadership.
		static string Team(Server s, Request r, Account a)
		{
			JsonArray teams;
			try { teams = JsonNode.Parse(r["team"]) as JsonArray; }
			catch (Exception) { teams = null; }
			if (teams == null)
			{
				return Routes.Fail(1, "队伍数据有误");
			}
			List<int> open = new List<int> { 1, 2, 3, 4, 8, 7, 6, 5 }.GetRange(0, 5 + Math.Min(3, a.UnlockTimes));
			int leadership = int.Parse((string)s.State.Row("Level", a.Level.ToString())[2]);
			List<TeamSlot> slots = new List<TeamSlot>();
			List<string> sent = new List<string>();
			foreach (JsonNode t in teams)
			{
				string teamId = (string)t["team_id"];
				if (Array.IndexOf(new[] { "1", "2", "3", "4" }, teamId) < 0 || sent.Contains(teamId))
				{
					return Routes.Fail(1, "队伍数据有误");
				}
				sent.Add(teamId);
				JsonArray members = (JsonArray)t["team"];
				int leaders = 0, lead = 0;
				List<TeamSlot> team = new List<TeamSlot>();
				foreach (JsonNode m in members)
				{
					OwnedPet p = Find(a, (string)m[0]);
					int order;
					if (p == null || team.Exists(x => x.AutoId == p.AutoId) || !int.TryParse((string)m[1], out order) || !open.Contains(order) || team.Exists(x => x.Order == order))
					{
						return Routes.Fail(1, "队伍数据有误");
					}
					bool leader = (string)m[2] == "1";
					leaders += leader ? 1 : 0;
					lead += int.Parse((string)s.State.Row("Pet", p.PetId)[2]);
					team.Add(new TeamSlot { TeamId = teamId, AutoId = p.AutoId, Order = order, Leader = leader });
				}
				if (team.Count == 0 || leaders != 1)
				{
					return Routes.Fail(1, "队伍需要一只队长");
				}
				if (lead > leadership)
				{
					return Routes.Fail(1, "队伍领导力超出上限");
				}
				team.Sort((x, y) => (y.Leader ? 1 : 0) - (x.Leader ? 1 : 0));
				slots.AddRange(team);
			}
			a.Team.RemoveAll(t => sent.Contains(t.TeamId));
			a.Team.AddRange(slots);
			a.Team.Sort((x, y) => string.CompareOrdinal(x.TeamId, y.TeamId));
			JsonObject o = Routes.Ok();
			o["team"] = UserRoutes.TeamList(a);
			return Routes.Text(o);
		}

		// userid -> basic (its Unlock_times one more) (UIPetTeamControlls.BuyUnlockPos, PveTeamChangeControlls): the next
		// team position for the diamonds of Configunlock (the first, second, third bought)
		static string Unlock(Server s, Account a)
		{
			JsonArray prices = (JsonArray)s.Seed["tables"]["Configunlock"][0];
			if (a.UnlockTimes >= prices.Count)
			{
				return Routes.Fail(1, "阵位已经全部开启");
			}
			int price = int.Parse((string)prices[a.UnlockTimes]);
			if (a.Diamond < price)
			{
				return Routes.Fail(1, "钻石不足");
			}
			a.Diamond -= price;
			a.UnlockTimes++;
			JsonObject o = Routes.Ok();
			o["basic"] = UserRoutes.Basic(s, a);
			return Routes.Text(o);
		}

		static OwnedPet Find(Account a, string autoId)
		{
			return a.Pets.Find(p => p.AutoId == autoId);
		}

		static bool InTeam(Account a, string autoId)
		{
			return a.Team.Exists(t => t.AutoId == autoId);
		}

		/// <summary>The pet's pet_type (1, 2: experience; 3: attack, 4: life material).</summary>
		static int Type(Server s, OwnedPet p)
		{
			return int.Parse((string)s.State.Row("Pet", p.PetId)[31]);
		}

		static int Star(Server s, string petId)
		{
			return int.Parse((string)s.State.Row("Res", petId)[3]);
		}

		static JsonArray ExpRow(Server s, string group, int level)
		{
			foreach (JsonNode n in (JsonArray)s.Seed["tables"]["Petexp"])
			{
				if ((string)n[0] == group && (string)n[1] == level.ToString()) return (JsonArray)n;
			}
			return null;
		}

		static JsonArray PetRow(Server s, OwnedPet p)
		{
			return Routes.Strings(new string[] { p.AutoId, p.PetId, p.Level.ToString(), p.Exp.ToString(), s.State.Fight(p).ToString(), p.AtkAdded.ToString(), p.HpAdded.ToString() });
		}
	}
}
