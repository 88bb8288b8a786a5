// Stand-in for the game's server: the fights of the other modes. The ladder's fight (BasicConfig.PvpApi "/pvp": round,
// move, result, escape) against the account matched (pvp/match), whose side the stand-in plays itself; the arena's fight
// (BasicConfig.PveApi "/pve": fight, result) against a chosen opponent's team, and its video (recordsave, recordplay);
// the replay of a stage's fight record (clientstage/recordplay, from what clientstage/recordsave kept); the world boss
// (BasicConfig.WorldBoss "/worldboss": info, attack), whose life is shared by every account.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>A pet on a ladder fight's board, as the server follows it.</summary>
	public class BoardPet
	{
		/// <summary>The opponent's (the side the stand-in plays), else the player's.</summary>
		public bool Theirs;
		public int Order;
		public string PetId;
		public int Grid;
		/// <summary>It may have been hit (MarkHits): it may be beaten.</summary>
		public bool MaybeHit;
	}

	/// <summary>A ladder fight: the acts of both sides in order (step 1 first) and the board as the server sees it.</summary>
	public class LadderBoard
	{
		public int Id;
		public Account Player;
		public Account Opponent;
		/// <summary>[step, role, act, startpos, endpos] of every act.</summary>
		public readonly List<string[]> Acts = new List<string[]>();
		public readonly List<BoardPet> Pets = new List<BoardPet>();
		/// <summary>A skill was used: pets may stand where the server does not know (summoned) or be beaten anywhere.</summary>
		public bool Unsure;
		public bool Over;
	}

	/// <summary>An arena fight: who challenged whom with which teams ([auto_pet_id, pet_id, level, order, leader, fight,
	/// atk_added, hp_added] rows and their parts), and its video once uploaded.</summary>
	public class ArenaRun
	{
		public string Id;
		public Account Attacker;
		public Account Defender;
		public JsonArray Team, OpTeam;
		public JsonObject Refits, OpRefits;
		public string Video;
		public bool Over;
	}

	/// <summary>A stage fight's record uploaded (clientstage/recordsave): the records it broke (1 first clear, 2 lowest team
	/// fight, 3 fewest rounds), its team and parts as Recorder writes them, and its video.</summary>
	public class StageVideo
	{
		public string Id;
		public string StageId;
		public string[] Types;
		public string Power;
		public string Round;
		public Account Player;
		public string Time;
		public string Team;
		public string Refit;
		public string Video;
	}

	/// <summary>The world boss of a day: its life left (shared by every account), each account's damage in the order they
	/// first hit it, who struck last, and who was given the end's reward.</summary>
	public class WorldBossDay
	{
		public DateTime Day;
		public int Hp;
		public int MaxHp;
		public readonly List<KeyValuePair<Account, int>> Damage = new List<KeyValuePair<Account, int>>();
		public Account Killer;
		public readonly List<Account> Rewarded = new List<Account>();
	}

	/// <summary>What the fights of the other modes keep on the server (State.Modes).</summary>
	public class FightModes
	{
		public readonly Dictionary<int, LadderBoard> Ladder = new Dictionary<int, LadderBoard>();
		public readonly Dictionary<string, ArenaRun> Arena = new Dictionary<string, ArenaRun>();
		public readonly List<StageVideo> StageVideos = new List<StageVideo>();
		public readonly List<WorldBossDay> Bosses = new List<WorldBossDay>();
		/// <summary>The world boss each account fights (the day's it first hit or asked about).</summary>
		public readonly Dictionary<Account, WorldBossDay> BossOf = new Dictionary<Account, WorldBossDay>();
		public int NextArena = 1001;
	}

	static class FightModeRoutes
	{
		public static void Add(Server s)
		{
			s.Route("/pvp/round", r => WithLadder(s, r, (a, b) => Round(s, r, b)));
			s.Route("/pvp/move", r => WithLadder(s, r, (a, b) => Move(r, b)));
			s.Route("/pvp/result", r => WithLadder(s, r, (a, b) => Result(s, b, r["rlt"] == "1", false)));
			s.Route("/pvp/escape", r => WithLadder(s, r, (a, b) => Result(s, b, false, true)));
			s.Route("/pve/fight", r => PveRoutes.With(s, r, a => ArenaFight(s, r, a)));
			s.Route("/pve/result", r => WithArena(s, r, (a, f) => ArenaResult(s, r, a, f)));
			s.Route("/pve/recordsave", r => WithArena(s, r, (a, f) => ArenaVideoSave(r, f)));
			s.Route("/pve/recordplay", r => WithArena(s, r, (a, f) => ArenaVideoPlay(f)));
			s.Route("/clientstage/recordplay", r => Routes.With(s, r, a => StageVideoPlay(s, r, a)));
			s.Route("/worldboss/info", r => WithBoss(s, r, (a, b) => BossInfo(s, a, b)));
			s.Route("/worldboss/attack", r => WithBoss(s, r, (a, b) => BossAttack(r, a, b)));
		}

		// ---- the ladder's fight ----

		/// <summary>The role the client is given at the match (PvpRoutes.Match): the stand-in plays role 2.</summary>
		const string PlayerRole = "1", TheirRole = "2";

		/// <summary>Runs a route for the ladder fight of the posted pvpid (the client posts no userid but to pvp/result: the
		/// fight is the one matched last by its player), set up at its first request: both teams where the client places
		/// them.</summary>
		static string WithLadder(Server s, Request r, Func<Account, LadderBoard, string> route)
		{
			int id;
			int.TryParse(r["pvpid"], out id);
			LadderBoard b;
			if (!s.State.Modes.Ladder.TryGetValue(id, out b))
			{
				Account player = s.State.Accounts.FirstOrDefault(x => id > 0 && x.Ladder.PvpId == id && x.Ladder.Opponent != null);
				if (player == null)
				{
					return Routes.Fail(1, "对战已结束");
				}
				b = new LadderBoard { Id = id, Player = player, Opponent = player.Ladder.Opponent };
				AddTeam(b, player, player.Ladder.Team, false);
				AddTeam(b, b.Opponent, "1", true);
				s.State.Modes.Ladder[id] = b;
			}
			if (r.Has("userid") && r["userid"] != b.Player.UserId)
			{
				return s.State.FindById(r["userid"]) == null ? Routes.NoAccount() : Routes.Fail(1, "对战已结束");
			}
			return route(b.Player, b);
		}

		/// <summary>A team's pets on the grids the client's Converter gives them by their order: the player's in the right
		/// column (order 1 on grid 3, 2 on 7...), the opponent's in the left (0, 4...).</summary>
		static void AddTeam(LadderBoard b, Account a, string teamId, bool theirs)
		{
			foreach (TeamSlot t in a.Team.Where(t => t.TeamId == teamId))
			{
				int col = (t.Order - 1) % 4, row = theirs ? (t.Order - 1) / 4 : 3 - (t.Order - 1) / 4;
				b.Pets.Add(new BoardPet { Theirs = theirs, Order = t.Order, PetId = a.Pets.First(p => p.AutoId == t.AutoId).PetId, Grid = col * 4 + row });
			}
		}

		static JsonObject Act(string[] act)
		{
			return new JsonObject { ["step"] = act[0], ["role"] = act[1], ["act"] = act[2], ["startpos"] = act[3], ["endpos"] = act[4] };
		}

		// role, pvpid, step (the last step the client has) -> list [{step, role, act, startpos, endpos}] of the acts
		// after that step (PvpConnect.RoundRequest). When the opponent is to act (it goes first: nothing was done yet and the
		// client asks; or the player's last act was its move) it acts now.
		static string Round(Server s, Request r, LadderBoard b)
		{
			if (!b.Over && (b.Acts.Count == 0 || (b.Acts[b.Acts.Count - 1][1] == PlayerRole && b.Acts[b.Acts.Count - 1][2] == "move")))
			{
				b.Acts.Add(TheirAct(s, b));
			}
			int step;
			int.TryParse(r["step"], out step);
			JsonArray list = new JsonArray();
			foreach (string[] act in b.Acts.Where(x => int.Parse(x[0]) > step))
			{
				list.Add(Act(act));
			}
			JsonObject o = Routes.Ok();
			o["list"] = list;
			return Routes.Text(o);
		}

		// role, pvpid, step, act (move or skill), startpos, endpos -> error (PvpConnect.sendData): the player's act,
		// the next step. A move is followed on the board (a pet the server had on its new grid was beaten); a skill leaves the
		// server unsure of the board.
		static string Move(Request r, LadderBoard b)
		{
			if (b.Over)
			{
				return Routes.Fail(1, "对战已结束");
			}
			string act = r["act"];
			b.Acts.Add(new string[] { (b.Acts.Count + 1).ToString(), PlayerRole, act, r["startpos"], r["endpos"] });
			if (act == "move")
			{
				int from, to;
				int.TryParse(r["startpos"], out from);
				int.TryParse(r["endpos"], out to);
				BoardPet pet = b.Pets.FirstOrDefault(p => !p.Theirs && p.Grid == from);
				if (pet == null)
				{
					b.Unsure = true;
				}
				else
				{
					b.Pets.RemoveAll(p => p != pet && p.Grid == to);
					pet.Grid = to;
				}
				MarkHits(b);
			}
			else
			{
				b.Unsure = true;
			}
			return Routes.Text(Routes.Ok());
		}

		static int Distance(int a, int b)
		{
			return Math.Max(Math.Abs(a % 4 - b % 4), Math.Abs(a / 4 - b / 4));
		}

		/// <summary>Each of the opponent's pets that a pet of the player's may have hit: one standing beside it (a pet attacks
		/// one grid away, in some of the eight directions), or one grid further in a line with another of the opponent's pets
		/// between them (the cross attack hits the pet behind the one hit).</summary>
		static void MarkHits(LadderBoard b)
		{
			foreach (BoardPet theirs in b.Pets.Where(p => p.Theirs))
			{
				foreach (BoardPet mine in b.Pets.Where(p => !p.Theirs))
				{
					int dc = theirs.Grid % 4 - mine.Grid % 4, dr = theirs.Grid / 4 - mine.Grid / 4;
					int between = (mine.Grid / 4 + dr / 2) * 4 + mine.Grid % 4 + dc / 2;
					bool inLine = (dc == 0 || Math.Abs(dc) == 2) && (dr == 0 || Math.Abs(dr) == 2) && Distance(theirs.Grid, mine.Grid) == 2;
					if (Distance(theirs.Grid, mine.Grid) == 1 || (inLine && b.Pets.Any(p => p.Theirs && p.Grid == between)))
					{
						theirs.MaybeHit = true;
					}
				}
			}
		}

		/// <summary>The opponent's act, by its rule: the first of its pets (by order) that surely stands steps one grid in one
		/// of its move directions (mirrored, as the client mirrors them) to a free grid, the one nearest to the player's pets;
		/// a pet with no such step stays where it is. When none of its pets surely stands (or a skill made the board unsure)
		/// it lets its time run out ("timeout": the client's first pet of that side stays).</summary>
		static string[] TheirAct(Server s, LadderBoard b)
		{
			string step = (b.Acts.Count + 1).ToString();
			BoardPet pet = b.Unsure ? null : b.Pets.Where(p => p.Theirs && !p.MaybeHit).OrderBy(p => p.Order).FirstOrDefault();
			if (pet == null)
			{
				return new string[] { step, TheirRole, "timeout", "0", "0" };
			}
			int from = pet.Grid, to = from, best = int.MaxValue;
			int[] columnDelta = { 0, 1, 1, 1, 0, -1, -1, -1 }, rowDelta = { -1, -1, 0, 1, 1, 1, 0, -1 };
			int directions = int.Parse((string)s.State.Row("Pet", pet.PetId)[7]);
			for (int d = 0; d < 8; d++)
			{
				if ((directions & (1 << d)) == 0) continue;
				int m = (8 - d) % 8;
				int col = from % 4 + columnDelta[m], row = from / 4 + rowDelta[m];
				int grid = row * 4 + col;
				if (col < 0 || col > 3 || row < 0 || row > 3 || b.Pets.Any(p => p.Grid == grid)) continue;
				int near = b.Pets.Where(p => !p.Theirs).Select(p => Distance(p.Grid, grid)).DefaultIfEmpty(0).Min();
				if (near < best || (near == best && grid < to))
				{
					best = near;
					to = grid;
				}
			}
			pet.Grid = to;
			MarkHits(b);
			return new string[] { step, TheirRole, "move", from.ToString(), to.ToString() };
		}

		/// <summary>The ladder level of a score, as the client reads Configpvp (UIClass.GetCurrentLadderLevel): the first
		/// level whose limit is not below it, else the last.</summary>
		static int Level(Server s, int score)
		{
			JsonArray levels = (JsonArray)s.Seed["tables"]["Configpvp"];
			foreach (JsonNode l in levels)
			{
				if (score <= int.Parse((string)l[2])) return int.Parse((string)l[0]);
			}
			return int.Parse((string)levels[levels.Count - 1][0]);
		}

		/// <summary>The fight's end for both accounts: the winner gains the seed's ladder_fight win points, the loser loses its
		/// lose points (and its escape points more when it ran away), each by per_level points more for every ladder level the
		/// loser stands above the winner (fewer below), at least the least; no score goes below 0. Both records and histories
		/// take the fight.</summary>
		static int[] Finish(Server s, LadderBoard b, bool win, bool escape)
		{
			JsonNode rule = s.Seed["ladder_fight"];
			Account winner = win ? b.Player : b.Opponent, loser = win ? b.Opponent : b.Player;
			int levels = Level(s, loser.PvpScore) - Level(s, winner.PvpScore), least = (int)rule["least"], per = (int)rule["per_level"];
			int gain = Math.Max(least, (int)rule["win"] + per * levels);
			int loss = Math.Min(loser.PvpScore, Math.Max(least, (int)rule["lose"] + per * levels) + (escape ? (int)rule["escape"] : 0));
			int before = b.Player.PvpScore;
			DateTime now = s.State.Clock();
			foreach (Account a in new[] { winner, loser })
			{
				bool won = a == winner;
				int change = won ? gain : -loss;
				a.Ladder.History.Insert(0, new LadderFight { Opponent = (won ? loser : winner).Nickname, Win = won, ScoreBefore = a.PvpScore, Change = change, Time = now });
				a.PvpScore += change;
				a.PvpTimes++;
				a.PvpWins += won ? 1 : 0;
				a.PvpStreak = won ? a.PvpStreak + 1 : 0;
			}
			b.Over = true;
			return new int[] { before, b.Player.PvpScore - before };
		}

		// userid, role, pvpid, act=gameover, rlt (1 won, 0 lost) -> rlt ("win" or "lost"), score_pre (the player's score
		// before), score_change (signed) (PvpConnect.sendGameOverData, then UIFightWin or UIFightLose's ladder panel); escape:
		// role, pvpid -> error (PvpConnect.sendEscapeData): a loss with the escape's penalty. A fight ends once.
		static string Result(Server s, LadderBoard b, bool win, bool escape)
		{
			if (b.Over)
			{
				return Routes.Fail(1, "对战已结束");
			}
			int[] score = Finish(s, b, win, escape);
			JsonObject o = Routes.Ok();
			o["rlt"] = win ? "win" : "lost";
			o["score_pre"] = score[0].ToString();
			o["score_change"] = score[1].ToString();
			return Routes.Text(o);
		}

		// ---- a team as the fights send it ----

		/// <summary>An account's team as the client's LoadData.LoadPlayer2Info reads it: rows [auto_pet_id, pet_id, level,
		/// order, leader, fight, atk_added, hp_added] by order, and the parts {auto_pet_id: [[auto_part_id, part_id]]}.</summary>
		public static JsonArray TeamRows(Server s, Account a, string teamId, out JsonObject refits)
		{
			JsonArray team = new JsonArray();
			refits = new JsonObject();
			foreach (TeamSlot t in a.Team.Where(t => t.TeamId == teamId).OrderBy(t => t.Order))
			{
				OwnedPet p = a.Pets.First(x => x.AutoId == t.AutoId);
				team.Add(Routes.Strings(new string[] { p.AutoId, p.PetId, p.Level.ToString(), t.Order.ToString(), t.Leader ? "1" : "0",
					s.State.Fight(p).ToString(), p.AtkAdded.ToString(), p.HpAdded.ToString() }));
				JsonArray parts = new JsonArray();
				foreach (string[] part in a.Refits.Where(x => x[1] == p.AutoId))
				{
					parts.Add(Routes.Strings(new string[] { part[0], part[2] }));
				}
				if (parts.Count > 0) refits[p.AutoId] = parts;
			}
			return team;
		}

		// ---- the arena's fight ----

		// userid, opid (the opponent's userid), team (the arena team chosen) -> pveid, pet_team, refit_part (the opponent's
		// team 1, its defence team, as TeamRows), basic (CloudPVE.fightRequest). Refused while the challenge cools down; past
		// the 5 free fights of the day, one of the VIP row's extra fights (Configvip's first column, as PveOpponentsItems
		// reads it) for Configgoodsprice[5] diamonds.
		static string ArenaFight(Server s, Request r, Account a)
		{
			Account op = s.State.FindById(r["opid"]);
			if (op == null || op == a || op.Arena.Rank == 0)
			{
				return Routes.Fail(1, "对手不存在");
			}
			if (!a.Team.Any(t => t.TeamId == r["team"]))
			{
				return Routes.Fail(1, "队伍不存在");
			}
			if (PveRoutes.CdLeft(s, a) > 0)
			{
				return Routes.Fail(1, "挑战冷却中");
			}
			if (a.Arena.Today >= 5)
			{
				int extra = int.Parse((string)((JsonArray)s.Seed["tables"]["Configvip"])[a.Vip][0]);
				int price = int.Parse((string)s.Seed["tables"]["Configgoodsprice"][0][5]);
				if (a.Arena.Today - 5 >= extra)
				{
					return Routes.Fail(1, "今日挑战次数已用完");
				}
				if (a.Diamond < price)
				{
					return Routes.Fail(1, "钻石不足");
				}
				a.Diamond -= price;
			}
			a.Arena.Today++;
			ArenaRun f = new ArenaRun { Id = (s.State.Modes.NextArena++).ToString(), Attacker = a, Defender = op };
			f.Team = TeamRows(s, a, r["team"], out f.Refits);
			f.OpTeam = TeamRows(s, op, "1", out f.OpRefits);
			s.State.Modes.Arena[f.Id] = f;
			JsonObject o = Routes.Ok();
			o["pveid"] = f.Id;
			o["pet_team"] = f.OpTeam.DeepClone();
			o["refit_part"] = f.OpRefits.DeepClone();
			o["basic"] = UserRoutes.Basic(s, a);
			return Routes.Text(o);
		}

		/// <summary>Runs a route for the posted pveid's arena fight, one of the account's (its challenge or, for its video,
		/// one it defended).</summary>
		static string WithArena(Server s, Request r, Func<Account, ArenaRun, string> route)
		{
			return Routes.With(s, r, a =>
			{
				ArenaRun f;
				if (!s.State.Modes.Arena.TryGetValue(r["pveid"], out f) || (f.Attacker != a && f.Defender != a))
				{
					return Routes.Fail(1, "战斗不存在");
				}
				return route(a, f);
			});
		}

		/// <summary>Whether the arena fight of this id has a video to play (PveRoutes' history).</summary>
		public static bool HasVideo(Server s, string pveId)
		{
			ArenaRun f;
			return s.State.Modes.Arena.TryGetValue(pveId, out f) && f.Video != null;
		}

		// userid, pveid, rlt (1 won) -> rank, change (the places won) (DataUpdate.PveResult): a win over an opponent ranked
		// above takes its place (it takes the challenger's); the fight goes into both histories, the challenge cools down for
		// the seed's arena_fight cd seconds. A fight ends once.
		static string ArenaResult(Server s, Request r, Account a, ArenaRun f)
		{
			if (f.Attacker != a || f.Over)
			{
				return Routes.Fail(1, "战斗已结束");
			}
			f.Over = true;
			bool win = r["rlt"] == "1";
			Account op = f.Defender;
			int change = 0;
			if (win && op.Arena.Rank < a.Arena.Rank)
			{
				change = a.Arena.Rank - op.Arena.Rank;
				int rank = op.Arena.Rank;
				op.Arena.Rank = a.Arena.Rank;
				a.Arena.Rank = rank;
				a.Arena.Best = Math.Min(a.Arena.Best == 0 ? rank : a.Arena.Best, rank);
			}
			a.Arena.Times++;
			a.Arena.Wins += win ? 1 : 0;
			DateTime now = s.State.Clock();
			a.Arena.History.Insert(0, new ArenaFight { Id = f.Id, Opponent = op, Win = win, Change = change, Time = now });
			op.Arena.History.Insert(0, new ArenaFight { Id = f.Id, Opponent = a, Win = !win, Change = change, Time = now });
			a.Arena.CdEnd = now.AddSeconds((int)s.Seed["arena_fight"]["cd"]);
			JsonObject o = Routes.Ok();
			o["rank"] = a.Arena.Rank.ToString();
			o["change"] = change.ToString();
			return Routes.Text(o);
		}

		// userid, pveid, video -> error (Recorder.save after an arena fight): the fight's video is kept for its history
		static string ArenaVideoSave(Request r, ArenaRun f)
		{
			f.Video = r["video"];
			return Routes.Text(Routes.Ok());
		}

		// userid, pveid -> pet_team, refit_part (the challenger's team), op_pet_team, op_refit_part (the defender's), video
		// (CloudPveVideo.videoRequest, from the arena history's replay button)
		static string ArenaVideoPlay(ArenaRun f)
		{
			if (f.Video == null)
			{
				return Routes.Fail(1, "录像不存在");
			}
			JsonObject o = Routes.Ok();
			o["pet_team"] = f.Team.DeepClone();
			o["refit_part"] = f.Refits.DeepClone();
			o["op_pet_team"] = f.OpTeam.DeepClone();
			o["op_refit_part"] = f.OpRefits.DeepClone();
			o["video"] = f.Video;
			return Routes.Text(o);
		}

		// ---- a stage's records and their replays ----

		/// <summary>Keeps a stage fight's record uploaded by clientstage/recordsave (BattleRoutes).</summary>
		public static void KeepStageRecord(Server s, Account a, Request r)
		{
			List<StageVideo> all = s.State.Modes.StageVideos;
			all.Add(new StageVideo { Id = "v" + (all.Count + 1), StageId = r["stageid"], Types = r["types"].Split(','), Power = r["power"],
				Round = r["round"], Player = a, Time = s.State.Clock().ToString("yyyy-MM-dd HH:mm:ss"), Team = r["team"], Refit = r["refit"],
				Video = r["video"] });
		}

		/// <summary>A stage's records, by type (1 first clear, 2 lowest team fight, 3 fewest rounds): the last uploaded that
		/// broke that record, else the seed's stage_records: [record_id, type, value, the player's account, time].</summary>
		public static List<object[]> StageRecords(Server s, string stageId)
		{
			List<object[]> list = new List<object[]>();
			foreach (string type in new[] { "1", "2", "3" })
			{
				StageVideo v = s.State.Modes.StageVideos.LastOrDefault(x => x.StageId == stageId && x.Types.Contains(type));
				if (v != null)
				{
					list.Add(new object[] { v.Id, type, type == "1" ? "0" : type == "2" ? v.Power : v.Round, v.Player, v.Time });
					continue;
				}
				foreach (JsonNode rec in (JsonArray)s.Seed["stage_records"])
				{
					Account p = s.State.FindByName((string)rec[4]);
					if ((string)rec[1] == stageId && (string)rec[2] == type && p != null)
					{
						list.Add(new object[] { (string)rec[0], type, (string)rec[3], p, (string)rec[5] });
					}
				}
			}
			return list;
		}

		/// <summary>A stage's records as clientstage/entry answers them ("record": [record_id, type, value], read by
		/// LoadData.LoadStageEntry; the client's Recorder uploads a won fight that breaks one).</summary>
		public static JsonArray EntryRecords(Server s, string stageId)
		{
			JsonArray list = new JsonArray();
			foreach (object[] rec in StageRecords(s, stageId))
			{
				list.Add(Routes.Strings(new string[] { (string)rec[0], (string)rec[1], (string)rec[2] }));
			}
			return list;
		}

		// userid, stageid, recordid -> area_list, monster, area_monster, weather (the stage's, as clientstage/entry), pet_team,
		// refit_part (the team of the fight recorded, from Recorder's text), video (CloudVideo.videoRequest, from the stage's
		// replays list). The seed's records have no video.
		static string StageVideoPlay(Server s, Request r, Account a)
		{
			StageVideo v = s.State.Modes.StageVideos.FirstOrDefault(x => x.Id == r["recordid"] && x.StageId == r["stageid"]);
			JsonObject entry = (JsonObject)s.Seed["entries"][r["stageid"]];
			if (v == null || entry == null)
			{
				return Routes.Fail(1, "录像不存在");
			}
			JsonArray team = new JsonArray();
			foreach (string pet in v.Team.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				team.Add(Routes.Strings(pet.Split(',')));
			}
			JsonObject refits = new JsonObject();
			foreach (string part in v.Refit.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] p = part.Split(',');
				if (refits[p[0]] == null) refits[p[0]] = new JsonArray();
				((JsonArray)refits[p[0]]).Add(Routes.Strings(new string[] { p[1], p[2] }));
			}
			JsonObject o = StageRoutes.EntryAnswer(s, entry);
			o["pet_team"] = team;
			o["refit_part"] = refits;
			o["video"] = v.Video;
			return Routes.Text(o);
		}

		// ---- the world boss ----

		/// <summary>Runs a route for the account's world boss: the one of the day it first hit or asked about, else today's
		/// (made from the seed's world_boss: the boss monster's life, less what the seed's players dealt it). The posted hid
		/// must be the account's last entry, into the world boss's stage.</summary>
		static string WithBoss(Server s, Request r, Func<Account, WorldBossDay, string> route)
		{
			return Routes.With(s, r, a =>
			{
				JsonNode seed = s.Seed["world_boss"];
				if (a.EntryStage != (string)seed["stage"] || r["hid"] != a.EntryHid)
				{
					return Routes.Fail(1, "战斗已结束");
				}
				WorldBossDay b;
				if (!s.State.Modes.BossOf.TryGetValue(a, out b) || (b.Rewarded.Contains(a) && b.Day != s.State.Clock().Date))
				{
					DateTime today = s.State.Clock().Date;
					b = s.State.Modes.Bosses.FirstOrDefault(x => x.Day == today);
					if (b == null)
					{
						JsonArray entry = (JsonArray)s.Seed["entries"][(string)seed["stage"]]["area_monster"][0][0];
						JsonNode monster = ((JsonArray)s.Seed["monsters"]).First(m => (string)m[0] == (string)entry[0]);
						b = new WorldBossDay { Day = today, MaxHp = int.Parse((string)monster[11]) };
						b.Hp = b.MaxHp;
						foreach (JsonNode d in (JsonArray)seed["damage"])
						{
							b.Damage.Add(new KeyValuePair<Account, int>(s.State.FindByName((string)d[0]), (int)d[1]));
							b.Hp -= (int)d[1];
						}
						s.State.Modes.Bosses.Add(b);
					}
					s.State.Modes.BossOf[a] = b;
				}
				return route(a, b);
			});
		}

		/// <summary>When the world boss's hours end: the activity map's (activity_maps: its start and seconds) of its day.</summary>
		static DateTime BossEnd(Server s, WorldBossDay b)
		{
			JsonArray stage = s.State.Row("Stage", (string)s.Seed["world_boss"]["stage"]);
			JsonNode map = ((JsonArray)s.Seed["activity_maps"]).First(m => (string)m[0] == (string)stage[1]);
			return b.Day + TimeSpan.Parse((string)map[7]) + TimeSpan.FromSeconds(int.Parse((string)map[8]));
		}

		// userid, hid, harm (a normal attack's damage), skill_harm (a skill's, a cross attack's or a state's; less when it
		// healed the boss) -> error (WorldBossConnect.harmRequest): the damage is taken from the boss's shared life and added
		// to the account's; the hit that ends its life makes the account its killer. Nothing counts once the boss is beaten
		// or its hours are over.
		static string BossAttack(Request r, Account a, WorldBossDay b)
		{
			int harm, skill;
			int.TryParse(r["harm"], out harm);
			int.TryParse(r["skill_harm"], out skill);
			if (b.Hp > 0)
			{
				int damage = Math.Max(b.Hp - b.MaxHp, Math.Min(b.Hp, harm + skill));
				b.Hp -= damage;
				int i = b.Damage.FindIndex(d => d.Key == a);
				if (i < 0) b.Damage.Add(new KeyValuePair<Account, int>(a, damage));
				else b.Damage[i] = new KeyValuePair<Account, int>(a, b.Damage[i].Value + damage);
				if (b.Hp == 0) b.Killer = a;
			}
			return Routes.Text(Routes.Ok());
		}

		// userid, hid -> harm_list [[nickname, damage]] (the ten who dealt most), cur_hp (the boss's life left), my_rank (0
		// before its first hit), my_harm (WorldBossConnect.dataRequest, every 5 seconds of the fight). Once the boss is beaten
		// (rlt "win") or its hours are over with it standing (rlt "lost"): the account's reward, once: get_coins (its damage
		// over the seed's coin_rate), bonus_list [[item_id, amount]] (the seed's rank bonus of its place, and the kill bonus
		// to its killer), kill (1: this account struck last), with basic, pet and item.
		static string BossInfo(Server s, Account a, WorldBossDay b)
		{
			List<KeyValuePair<Account, int>> ranked = b.Damage.OrderByDescending(d => d.Value).ToList();
			JsonArray list = new JsonArray();
			foreach (KeyValuePair<Account, int> d in ranked.Take(10))
			{
				list.Add(Routes.Strings(new string[] { d.Key.Nickname, d.Value.ToString() }));
			}
			int rank = ranked.FindIndex(d => d.Key == a) + 1;
			int mine = rank == 0 ? 0 : ranked[rank - 1].Value;
			JsonObject o = Routes.Ok();
			bool over = b.Hp <= 0 || s.State.Clock() >= BossEnd(s, b);
			if (over && !b.Rewarded.Contains(a))
			{
				b.Rewarded.Add(a);
				JsonNode seed = s.Seed["world_boss"];
				int coins = mine / (int)seed["coin_rate"];
				JsonArray bonus = new JsonArray();
				foreach (JsonNode row in (JsonArray)seed["rank_bonus"])
				{
					if (rank > 0 && rank <= (int)row[0])
					{
						bonus.Add(Routes.Strings(new string[] { (string)row[1], (string)row[2] }));
						break;
					}
				}
				if (b.Killer == a)
				{
					foreach (JsonNode row in (JsonArray)seed["kill_bonus"]) bonus.Add(row.DeepClone());
				}
				JsonArray all = (JsonArray)bonus.DeepClone();
				if (coins > 0) all.Add(Routes.Strings(new string[] { "1", coins.ToString() }));
				o = s.State.Give(a, all);
				o["rlt"] = b.Hp <= 0 ? "win" : "lost";
				o["bonus_list"] = bonus;
				o["get_coins"] = coins.ToString();
				o["kill"] = b.Killer == a ? "1" : "0";
			}
			o["harm_list"] = list;
			o["cur_hp"] = Math.Max(0, b.Hp).ToString();
			o["my_rank"] = rank.ToString();
			o["my_harm"] = mine.ToString();
			return Routes.Text(o);
		}
	}
}
