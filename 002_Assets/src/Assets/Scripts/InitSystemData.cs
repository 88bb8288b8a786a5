/*
 * Loads the game's static data tables into the static SystemConfig collections at startup and
 * keeps that load moving. Start runs a server version check, which sets needDownSystemData and
 * primes the shared static phase fields. Update polls those fields every frame: it starts asset
 * downloads while startStep is 0, then a bulk download while startStep is 1. The JSON lines queued
 * in DataList for that bulk download are parsed by parseData, which sends each row by reflection
 * to the JsonDataParse method named by the most recent "cmd" row. The startDownByStepN coroutines
 * each load one group of tables, from the server (caching the reply in PlayerPrefs) or from that
 * cache, and then advance startStep. A repeating watchdog restarts the current step when
 * CurrentLineCount stops changing, and the end of parsing builds derived tables and sets startStep
 * to -1.
 */
using Boomlagoon.JSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A MonoBehaviour so it can run coroutines and Invoke timers. The phase and progress counters are
/// public static fields, while the parse cursor, the watchdog snapshot and the request handle are
/// kept per instance.
/// </summary>
public class InitSystemData : MonoBehaviour
{
	/// <summary>
	/// Guards against starting the same phase twice. Update sets it to true before launching work,
	/// and each step coroutine sets it back to false when it finishes, so Update only reacts again
	/// after a step completes or the phase fields are changed.
	/// </summary>
	public static bool startDown;

	/// <summary>
	/// Raw JSON rows waiting to be parsed, each a serialized JSON array. A row whose first element
	/// is "total" carries the row count, a row starting with "cmd" names the table for the rows
	/// after it, and every other row is table data.
	/// </summary>
	public static Queue<string> DataList = new Queue<string>();

	/// <summary>
	/// Current load phase. Update reacts only to 0 (asset downloads chosen by startDownStep) and 1
	/// (bulk row download and parse). The coroutines set 3 through 18 as they finish, and -1 marks
	/// that loading is over. The watchdog restarts a stalled phase by building a coroutine name
	/// from this number.
	/// </summary>
	public static int startStep = 0;

	/// <summary>
	/// Chooses which of the four startDownByStep0_N asset downloads Update runs while startStep is
	/// 0; 0 means none, and values above 4 only set startDown.
	/// </summary>
	public static int startDownStep = 0;

	/// <summary>
	/// 10000 is a sentinel meaning the row count is not yet known. Update's third branch only runs
	/// while the value is exactly 10000, and replaces it with twice the announced total once the
	/// "total" row arrives.
	/// </summary>
	public static float TotalLineCount = 1f;

	/// <summary>
	/// Progress counter. parseData lowers it by one on entry and then adds one per non-empty row.
	/// CheckDownLoadDataState compares it between ticks to detect a stall, and parseData finishes
	/// the load when it equals TotalLineCount.
	/// </summary>
	public static float CurrentLineCount = 0f;

	/// <summary>
	/// Set by CheckSystemDataVersion when the server's data version differs from the stored one.
	/// When true, steps 2 to 18 fetch from the server and refresh the PlayerPrefs cache; when
	/// false, they read only the cache.
	/// </summary>
	private bool needDownSystemData;

	/// <summary>
	/// Table suffix from the last "cmd" row. parseData appends it to "JsonDataParse" to pick the
	/// row parser, and startDownByStep1 sends it as the sys_data_act value.
	/// </summary>
	private string CMDStr = string.Empty;

	/// <summary>
	/// One-shot latch so Update starts parseData only once, even though its start condition can
	/// stay true on later frames.
	/// </summary>
	private bool startParse;

	/// <summary>
	/// CurrentLineCount captured when the latest "cmd" row was read; this class only writes it.
	/// </summary>
	private float _cmdStrCurrentLineCount;

	/// <summary>
	/// CurrentLineCount as seen on the previous watchdog tick; an equal value on the next tick
	/// counts as a stall.
	/// </summary>
	private float _checkLineCount;

	/// <summary>
	/// Handle for the bulk download, replaced by startDownByStep1's callback so the watchdog can
	/// abort the request in flight.
	/// </summary>
	private RequestState webState = new RequestState();

	/// <summary>
	/// Resets the counters to the "total unknown" state, starts the version check, and schedules
	/// the watchdog every 5 seconds with a 5-second initial delay.
	/// </summary>
	private void Start()
	{
		InitSystemData.TotalLineCount = 10000f;
		InitSystemData.CurrentLineCount = 0f;
		base.StartCoroutine("CheckSystemDataVersion");
		base.InvokeRepeating("CheckDownLoadDataState", 5f, 5f);
	}

	/// <summary>
	/// Watchdog run by InvokeRepeating. It only acts while UIClass.IsInitSystemData is true, which
	/// startDownByStep1 sets and InitSystemDataEnd clears. Once the flag is false, it cancels its
	/// own repeating invoke.
	/// </summary>
	private void CheckDownLoadDataState()
	{
		if (UIClass.IsInitSystemData)
		{
			// A stall means no change over one 5-second interval. For example, if CurrentLineCount
			// reads 120 on one tick and still 120 on the next, the download is torn down and
			// restarted; if it reads 135, only the snapshot moves.
			if (this._checkLineCount == InitSystemData.CurrentLineCount)
			{
				// The abort must come before the queue is cleared and the counters are reset, so
				// that a late reply from the old request does not mix with the restarted one.
				// TotalLineCount returns to the 10000 sentinel so Update waits for a fresh "total"
				// row.
				this.webState.webRequest.Abort();
				InitSystemData.DataList.Clear();
				InitSystemData.CurrentLineCount = 0f;
				InitSystemData.TotalLineCount = 10000f;
				// Restarts whichever step is current by name, for example "startDownByStep1" while
				// startStep is 1.
				base.StartCoroutine("startDownByStep" + InitSystemData.startStep.ToString());
				UnityEngine.Debug.Log("reload");
			}
			else
			{
				this._checkLineCount = InitSystemData.CurrentLineCount;
			}
		}
		else
		{
			base.CancelInvoke("CheckDownLoadDataState");
		}
	}

	/// <summary>
	/// A per-frame state machine driven by the static fields. Branches are checked in order and at
	/// most one runs per frame: asset download, start of the bulk download, reading the "total"
	/// header, and starting the parse.
	/// </summary>
	private void Update()
	{
		// The asset phase: runs once per arming, because startDown is set immediately and none of
		// the four targets resets it here.
		if (!InitSystemData.startDown && InitSystemData.startStep == 0 && InitSystemData.startDownStep > 0)
		{
			InitSystemData.startDown = true;
			if (InitSystemData.startDownStep == 1)
			{
				this.startDownByStep0_1();
			}
			else if (InitSystemData.startDownStep == 2)
			{
				this.startDownByStep0_2();
			}
			else if (InitSystemData.startDownStep == 3)
			{
				this.startDownByStep0_3();
			}
			else if (InitSystemData.startDownStep == 4)
			{
				this.startDownByStep0_4();
			}
		}
		else if (!InitSystemData.startDown && InitSystemData.startStep == 1)
		{
			InitSystemData.startDown = true;
			this.ClearSystemTabel();
			base.StartCoroutine("startDownByStep" + InitSystemData.startStep.ToString());
		}
		else if (InitSystemData.startDown && InitSystemData.startStep == 1 && InitSystemData.DataList.Count > 0 && InitSystemData.TotalLineCount == 10000f)
		{
			string text = InitSystemData.DataList.Dequeue();
			// An empty row is only logged, with the current count, before it is parsed.
			if (string.IsNullOrEmpty(text))
			{
				UnityEngine.Debug.LogError(InitSystemData.CurrentLineCount);
			}
			JSONArray jSONArray = (JSONArray)JSONArray.Parse(text);
			if (jSONArray[0].Str == "total")
			{
				// Stored as twice the announced total. For example, "150" gives 300, and the next
				// branch then waits until DataList holds 150 rows (150 × 2 = 300).
				InitSystemData.TotalLineCount = float.Parse(jSONArray[1].Str) * 2f;
				UnityEngine.Debug.Log(InitSystemData.TotalLineCount);
			}
		}
		else if (!this.startParse && InitSystemData.startDown && InitSystemData.startStep == 1 && InitSystemData.TotalLineCount == (float)(InitSystemData.DataList.Count * 2))
		{
			UnityEngine.Debug.Log(InitSystemData.CurrentLineCount);
			base.CancelInvoke("CheckDownLoadDataState");
			this.startParse = true;
			base.StartCoroutine("parseData");
		}
	}

	/// <summary>
	/// Drains exactly the number of rows queued at entry, spreading the work over frames. "cmd"
	/// rows switch the target parser and every other row goes to JsonDataParse plus CMDStr. The
	/// load ends only when CurrentLineCount lands exactly on TotalLineCount.
	/// </summary>
	private IEnumerator parseData()
	{
		int data_count = InitSystemData.DataList.Count;
		// Counting starts one below the entry value, so completion needs entry value − 1 + number
		// of non-empty rows = TotalLineCount. For example, with TotalLineCount 300 and 150
		// non-empty rows, CurrentLineCount must be 151 on entry.
		InitSystemData.CurrentLineCount -= 1f;
		int length_max = data_count;
		int i = 0;
		while (i < length_max)
		{
			string text = InitSystemData.DataList.Dequeue();
			// Empty rows are skipped without being counted, so they push completion further off.
			if (!string.IsNullOrEmpty(text))
			{
				JSONArray d = (JSONArray)JSONArray.Parse(text);
				// Yields one frame before rows 0, 50, 100 and so on; Unity treats a yielded
				// non-instruction object as "wait one frame". Row i is still processed after the
				// yield.
				if (i % 50 == 0)
				{
					yield return d;
				}
				// A "cmd" row has no data. For example, ["cmd","Pet"] sends every following data
				// row to JsonDataParsePet until the next "cmd" row.
				if (d[0].Str == "cmd")
				{
					this.CMDStr = d[1].Str;
					this._cmdStrCurrentLineCount = InitSystemData.CurrentLineCount;
				}
				else
				{
					object[] o = new object[]
					{
						d
					};
					// GetMethod with only a name finds public methods, so every JsonDataParse
					// parser must stay public and keep its exact, case-sensitive name. An unknown
					// suffix makes method null, and the row is dropped but still counted.
					MethodInfo method = base.GetType().GetMethod("JsonDataParse" + this.CMDStr);
					if (method != null)
					{
						method.Invoke(this, o);
					}
				}
				InitSystemData.CurrentLineCount += 1f;
				// Equality is tested after every row, so an overshoot is never caught. The
				// 0.2-second Invoke lets the current frame finish before tables are finalized.
				if (InitSystemData.CurrentLineCount == InitSystemData.TotalLineCount)
				{
					base.CancelInvoke("CheckDownLoadDataState");
					base.Invoke("InitSystemDataEnd", 0.2f);
				}
			}
			i++;
		}
		yield break;
	}

	/// <summary>
	/// Final step of the bulk path. Clearing IsInitSystemData makes any remaining watchdog tick
	/// cancel itself. The derived evolution-tree and fight background tables are built from the
	/// freshly parsed data, and startStep -1 keeps Update's branches from firing again.
	/// </summary>
	private void InitSystemDataEnd()
	{
		UIClass.IsInitSystemData = false;
		SystemConfig.InitPetEvolutionTree();
		SystemConfig.InitFightBGTable();
		InitSystemData.startStep = -1;
	}

	/// <summary>
	/// Row parser for "Res". A null argument clears the table. Otherwise the resource is stored
	/// under column 0 from nine string columns (0–8), and a later row with the same id is ignored.
	/// Pet rows read from this table, so "Res" rows must come before "Pet" rows.
	/// </summary>
	public void JsonDataParseRes(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.ResTable.Clear();
			return;
		}
		if (!SystemConfig.ResTable.ContainsKey(d[0].Str))
		{
			SystemStruct.ResourceType resourceType = default(SystemStruct.ResourceType);
			resourceType.ResID = d[0].Str;
			resourceType.Name = d[1].Str;
			resourceType.Type = d[2].Str;
			resourceType.Star = d[3].Str;
			resourceType.Price = d[4].Str;
			resourceType.Icon = d[5].Str;
			resourceType.Desc = d[6].Str;
			resourceType.Dropdesc = d[7].Str;
			resourceType.Order = d[8].Str;
			SystemConfig.ResTable.Add(resourceType.ResID, resourceType);
		}
	}

	/// <summary>
	/// Row parser for "Compose": null clears the table, otherwise a three-column row is stored
	/// keyed by fragment id (column 1), so lookups go from fragment to the item it builds.
	/// </summary>
	public void JsonDataParseCompose(JSONArray json)
	{
		if (json == null)
		{
			SystemConfig.ComposeTable.Clear();
			return;
		}
		if (!SystemConfig.ComposeTable.ContainsKey(json[0].Str))
		{
			SystemStruct.Compose compose = default(SystemStruct.Compose);
			compose.item_id = json[0].Str;
			compose.frag_id = json[1].Str;
			compose.frag_amount = json[2].Str;
			SystemConfig.ComposeTable.Add(compose.frag_id, compose);
		}
	}

	/// <summary>
	/// Row parser for "Part": null clears the table; otherwise six string columns are stored under
	/// part id (column 0), and the first row for an id wins.
	/// </summary>
	public void JsonDataParsePart(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.RefitPartsTable.Clear();
			return;
		}
		if (!SystemConfig.RefitPartsTable.ContainsKey(d[0].Str))
		{
			SystemStruct.RefitParts refitParts = default(SystemStruct.RefitParts);
			refitParts.part_id = d[0].Str;
			refitParts.part_type = d[1].Str;
			refitParts.refit_target = d[2].Str;
			refitParts.target_pet_id = d[3].Str;
			refitParts.additional_property_id = d[4].Str;
			refitParts.state_id = d[5].Str;
			SystemConfig.RefitPartsTable.Add(refitParts.part_id, refitParts);
		}
	}

	/// <summary>
	/// Row parser for "Pet": null clears the table; otherwise 35 columns (0–34) fill the record,
	/// stored under pet id with the first row winning.
	/// </summary>
	public void JsonDataParsePet(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.PetTable.Clear();
			return;
		}
		if (!SystemConfig.PetTable.ContainsKey(d[0].Str))
		{
			SystemStruct.Pet pet = default(SystemStruct.Pet);
			pet.pet_id = d[0].Str;
			pet.added_level = d[1].Str;
			pet.leadership = d[2].Str;
			pet.max_level = d[3].Str;
			pet.exp_group_id = d[4].Str;
			pet.main_property = d[5].Str;
			pet.secondary_property = d[6].Str;
			pet.move_direction = d[7].Str;
			pet.speed_move_direction = d[8].Str;
			pet.is_flyer = d[9].Str;
			pet.main_skill = d[10].Str;
			pet.passive_skill = d[11].Str;
			pet.refit_position_num = d[12].Str;
			pet.exp_value = d[13].Str;
			pet.attack_times = d[14].Str;
			pet.attack_factor_a = d[15].Str;
			pet.attack_factor_b = d[16].Str;
			pet.attack_factor_c = d[17].Str;
			pet.hp_factor_a = d[18].Str;
			pet.hp_factor_b = d[19].Str;
			pet.hp_factor_c = d[20].Str;
			pet.defense_factor_a = d[21].Str;
			pet.defense_factor_b = d[22].Str;
			pet.defense_factor_c = d[23].Str;
			pet.crit_factor_a = d[24].Str;
			pet.crit_factor_b = d[25].Str;
			pet.crit_factor_c = d[26].Str;
			pet.dodge_factor_a = d[27].Str;
			pet.dodge_factor_b = d[28].Str;
			pet.dodge_factor_c = d[29].Str;
			pet.pet_model = d[30].Str;
			pet.pet_type = d[31].Str;
			pet.atk_add_limit = d[32].Str;
			pet.hp_add_limit = d[33].Str;
			pet.is_def = d[34].Str;
			// Name, icon, star and sell price come from the resource entry with the same id. If
			// "Res" rows for that id were not parsed earlier, these four fields stay unset.
			if (SystemConfig.ResTable.ContainsKey(pet.pet_id))
			{
				SystemStruct.ResourceType resourceType = (SystemStruct.ResourceType)SystemConfig.ResTable[pet.pet_id];
				pet.pet_name = resourceType.Name;
				pet.pet_icon = resourceType.Icon;
				pet.pet_star = resourceType.Star;
				pet.sell_price = resourceType.Price;
			}
			SystemConfig.PetTable.Add(pet.pet_id, pet);
		}
	}

	/// <summary>
	/// Row parser for "Petexp": needed experience keyed by "group_level". For example, row
	/// ["3","10","500"] stores "500" under "3_10", and a repeated key keeps the first value.
	/// </summary>
	public void JsonDataParsePetexp(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.PetLevelExpTableList.Clear();
			return;
		}
		if (!SystemConfig.PetLevelExpTableList.ContainsKey(d[0].Str + "_" + d[1].Str))
		{
			SystemConfig.PetLevelExpTableList.Add(d[0].Str + "_" + d[1].Str, d[2].Str);
		}
	}

	/// <summary>
	/// Row parser for "Petevo": groups evolutions by source pet id. Each pet id maps to a list, and
	/// a fresh one-element list is used only when the id is new.
	/// </summary>
	public void JsonDataParsePetevo(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.PetEvolutionTable.Clear();
			return;
		}
		SystemStruct.PetEvolution petEvolution = default(SystemStruct.PetEvolution);
		petEvolution.evolution_id = d[0].Str;
		petEvolution.pet_id = d[1].Str;
		petEvolution.target_pet_id = d[2].Str;
		petEvolution.level_retain = d[3].Str;
		petEvolution.coins_resume = d[4].Str;
		petEvolution.type = d[5].Str;
		List<SystemStruct.PetEvolution> list = new List<SystemStruct.PetEvolution>();
		list.Add(petEvolution);
		if (SystemConfig.PetEvolutionTable.ContainsKey(petEvolution.pet_id))
		{
			// The struct equality check compares every field, so an exact repeated row is skipped
			// while two different evolutions from the same pet both stay in the list.
			if (!((List<SystemStruct.PetEvolution>)SystemConfig.PetEvolutionTable[petEvolution.pet_id]).Contains(petEvolution))
			{
				((List<SystemStruct.PetEvolution>)SystemConfig.PetEvolutionTable[petEvolution.pet_id]).Add(petEvolution);
			}
		}
		else
		{
			SystemConfig.PetEvolutionTable.Add(petEvolution.pet_id, list);
		}
	}

	/// <summary>
	/// Row parser for "Petmeterial": column 1 must be a JSON array of item ids, copied into a new
	/// list under the evolution id (column 0); the first row per id wins.
	/// </summary>
	public void JsonDataParsePetmeterial(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.PetEvolutionMeterialTable.Clear();
			return;
		}
		if (!SystemConfig.PetEvolutionMeterialTable.ContainsKey(d[0].Str))
		{
			SystemStruct.PetEvolutionMeterial petEvolutionMeterial = default(SystemStruct.PetEvolutionMeterial);
			petEvolutionMeterial.evolution_id = d[0].Str;
			petEvolutionMeterial.item_ids = new List<string>();
			for (int i = 0; i < d[1].Array.Length; i++)
			{
				petEvolutionMeterial.item_ids.Add(d[1].Array[i].Str);
			}
			SystemConfig.PetEvolutionMeterialTable.Add(petEvolutionMeterial.evolution_id, petEvolutionMeterial);
		}
	}

	/// <summary>
	/// Row parser for "Petevotree": appends (pet, target) pairs to a flat list, and an identical
	/// pair is skipped by value equality. InitSystemDataEnd later builds the evolution tree from
	/// this data.
	/// </summary>
	public void JsonDataParsePetevotree(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.PetEvolutionTreeList.Clear();
			return;
		}
		SystemStruct.PetEvolutionTree petEvolutionTree = default(SystemStruct.PetEvolutionTree);
		petEvolutionTree.pet_id = d[0].Str;
		petEvolutionTree.target_pet_id = d[1].Str;
		if (!SystemConfig.PetEvolutionTreeList.Contains(petEvolutionTree))
		{
			SystemConfig.PetEvolutionTreeList.Add(petEvolutionTree);
		}
	}

	/// <summary>
	/// Row parser for "Skill": null clears the table. Columns 0–17 and 19–23 are plain strings, and
	/// column 18 is read separately as the array of state ids.
	/// </summary>
	public void JsonDataParseSkill(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.SkillTable.Clear();
			return;
		}
		if (!SystemConfig.SkillTable.ContainsKey(d[0].Str))
		{
			SystemStruct.SkillProperty skillProperty = default(SystemStruct.SkillProperty);
			skillProperty.skill_id = d[0].Str;
			skillProperty.skill_name = d[1].Str;
			skillProperty.froze_time = d[2].Str;
			skillProperty.effect_target = d[3].Str;
			skillProperty.effect_area = d[4].Str;
			skillProperty.effect_distance = d[5].Str;
			skillProperty.effect_limit = d[6].Str;
			skillProperty.launch_time = d[7].Str;
			skillProperty.harm_property = d[8].Str;
			skillProperty.harm_param = d[9].Str;
			skillProperty.harm_factor_a = d[10].Str;
			skillProperty.harm_factor_b = d[11].Str;
			skillProperty.harm_factor_c = d[12].Str;
			skillProperty.change_other_cur_hp = d[13].Str;
			skillProperty.change_other_max_hp = d[14].Str;
			skillProperty.skill_effect = d[15].Str;
			skillProperty.effect_param_1 = d[16].Str;
			skillProperty.effect_param_2 = d[17].Str;
			skillProperty.state_hit_rate = d[19].Str;
			skillProperty.skill_desc = d[20].Str;
			skillProperty.skill_fx = d[21].Str;
			skillProperty.skill_type = d[22].Str;
			skillProperty.skill_character_hint = d[23].Str;
			// When column 18 is not an array, state_ids keeps its default value instead of
			// becoming an empty list, so readers must handle that case.
			if (d[18].Array != null)
			{
				skillProperty.state_ids = new List<string>();
				for (int i = 0; i < d[18].Array.Length; i++)
				{
					skillProperty.state_ids.Add(d[18].Array[i].Str);
				}
			}
			SystemConfig.SkillTable.Add(skillProperty.skill_id, skillProperty);
		}
	}

	/// <summary>
	/// Row parser for "State": null clears the table; otherwise 24 string columns are stored under
	/// state id, and the first row per id wins.
	/// </summary>
	public void JsonDataParseState(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.StateTable.Clear();
			return;
		}
		if (!SystemConfig.StateTable.ContainsKey(d[0].Str))
		{
			SystemStruct.StateProperty stateProperty = default(SystemStruct.StateProperty);
			stateProperty.state_id = d[0].Str;
			stateProperty.state_name = d[1].Str;
			stateProperty.state_effect = d[2].Str;
			stateProperty.state_icon = d[3].Str;
			stateProperty.state_group = d[4].Str;
			stateProperty.state_priority = d[5].Str;
			stateProperty.state_type = d[6].Str;
			stateProperty.state_duration = d[7].Str;
			stateProperty.time_gap = d[8].Str;
			stateProperty.disappear_type = d[9].Str;
			stateProperty.effect_target = d[10].Str;
			stateProperty.effect_result = d[11].Str;
			stateProperty.result_param = d[12].Str;
			stateProperty.no_harm_property = d[13].Str;
			stateProperty.not_harm_rate = d[14].Str;
			stateProperty.change_move_type = d[15].Str;
			stateProperty.additional_property_id = d[16].Str;
			stateProperty.event_trigger = d[17].Str;
			stateProperty.event_trigger_param = d[18].Str;
			stateProperty.is_halo = d[19].Str;
			stateProperty.halo_distance = d[20].Str;
			stateProperty.state_desc = d[21].Str;
			stateProperty.state_fx = d[22].Str;
			stateProperty.state_character_hint = d[23].Str;
			SystemConfig.StateTable.Add(stateProperty.state_id, stateProperty);
		}
	}

	/// <summary>
	/// Row parser for "Map": null clears WorldTable; otherwise 13 columns are stored under map id,
	/// with world id and world name in columns 11 and 12.
	/// </summary>
	public void JsonDataParseMap(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.WorldTable.Clear();
			return;
		}
		if (!SystemConfig.WorldTable.ContainsKey(d[0].Str))
		{
			SystemStruct.World world = default(SystemStruct.World);
			world.map_id = d[0].Str;
			world.map_type = d[1].Str;
			world.map_name = d[2].Str;
			world.pre_map = d[3].Str;
			world.bonus_amount = d[4].Str;
			world.times_limit = d[5].Str;
			world.open_date = d[6].Str;
			world.open_time = d[7].Str;
			world.time_duration = d[8].Str;
			world.open_daily = d[9].Str;
			world.is_loop = d[10].Str;
			world.world_id = d[11].Str;
			world.world_name = d[12].Str;
			SystemConfig.WorldTable.Add(world.map_id, world);
		}
	}

	/// <summary>
	/// Row parser for "Mapstarbonus": appends a (stars, item, amount) triple to a list and skips an
	/// exact repeat.
	/// </summary>
	public void JsonDataParseMapstarbonus(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.WorldBonus.Clear();
			return;
		}
		SystemStruct.WorldBonus worldBonus = default(SystemStruct.WorldBonus);
		worldBonus.bonus_1_star = d[0].Str;
		worldBonus.bonus_1_item = d[1].Str;
		worldBonus.bonus_1_amount = d[2].Str;
		if (!SystemConfig.WorldBonus.Contains(worldBonus))
		{
			SystemConfig.WorldBonus.Add(worldBonus);
		}
	}

	/// <summary>
	/// Row parser for "Stage", which fills two views from one row: StageList keyed by stage id, and
	/// StageTable grouping stages by map id. That is why a null argument clears both.
	/// </summary>
	public void JsonDataParseStage(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.StageList.Clear();
			SystemConfig.StageTable.Clear();
			return;
		}
		SystemStruct.Stage stage = default(SystemStruct.Stage);
		stage.stage_id = d[0].Str;
		stage.map_id = d[1].Str;
		stage.stage_name = d[2].Str;
		stage.invite_enable = d[3].Str;
		stage.stage_cate = d[4].Str;
		stage.pre_stage = d[5].Str;
		stage.energy = d[6].Str;
		stage.stage_areas = d[7].Str;
		stage.weather_effects = d[8].Str;
		stage.stage_desc = d[9].Str;
		stage.stage_order = d[10].Str;
		List<SystemStruct.Stage> list = new List<SystemStruct.Stage>();
		list.Add(stage);
		// Each view is deduplicated on its own: the first row for a stage id wins in StageList,
		// while StageTable only skips an identical stage already in that map's list.
		if (!SystemConfig.StageList.ContainsKey(stage.stage_id))
		{
			SystemConfig.StageList.Add(stage.stage_id, stage);
		}
		if (SystemConfig.StageTable.ContainsKey(stage.map_id))
		{
			if (!((List<SystemStruct.Stage>)SystemConfig.StageTable[stage.map_id]).Contains(stage))
			{
				((List<SystemStruct.Stage>)SystemConfig.StageTable[stage.map_id]).Add(stage);
			}
		}
		else
		{
			SystemConfig.StageTable.Add(stage.map_id, list);
		}
	}

	/// <summary>
	/// Row parser for "Stagedrop": collects dropped item ids (column 1) per stage id (column 0), so
	/// a stage with three drop rows ends up with a three-item list, with repeated items skipped.
	/// </summary>
	public void JsonDataParseStagedrop(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.StageDropTable.Clear();
			return;
		}
		string text = d[1].Str;
		List<string> list = new List<string>();
		list.Add(text);
		if (SystemConfig.StageDropTable.ContainsKey(d[0].Str))
		{
			if (!((List<string>)SystemConfig.StageDropTable[d[0].Str]).Contains(text))
			{
				((List<string>)SystemConfig.StageDropTable[d[0].Str]).Add(text);
			}
		}
		else
		{
			SystemConfig.StageDropTable.Add(d[0].Str, list);
		}
	}

	/// <summary>
	/// Row parser for "Stagestar": three star conditions of description, type and parameter in
	/// columns 1–9, stored under stage id with the first row winning.
	/// </summary>
	public void JsonDataParseStagestar(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.StageStarTable.Clear();
			return;
		}
		if (!SystemConfig.StageStarTable.ContainsKey(d[0].Str))
		{
			SystemStruct.StageStar stageStar = default(SystemStruct.StageStar);
			stageStar.stage_id = d[0].Str;
			stageStar.star_1_desc = d[1].Str;
			stageStar.star_1_type = d[2].Str;
			stageStar.star_1_param = d[3].Str;
			stageStar.star_2_desc = d[4].Str;
			stageStar.star_2_type = d[5].Str;
			stageStar.star_2_param = d[6].Str;
			stageStar.star_3_desc = d[7].Str;
			stageStar.star_3_type = d[8].Str;
			stageStar.star_3_param = d[9].Str;
			SystemConfig.StageStarTable.Add(stageStar.stage_id, stageStar);
		}
	}

	/// <summary>
	/// Row parser for "Property": four columns stored under the property id.
	/// </summary>
	public void JsonDataParseProperty(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.AdditionalPropertyTable.Clear();
			return;
		}
		if (!SystemConfig.AdditionalPropertyTable.ContainsKey(d[0].Str))
		{
			SystemStruct.PropertyAddition propertyAddition = default(SystemStruct.PropertyAddition);
			propertyAddition.additional_property_id = d[0].Str;
			propertyAddition.additional_type = d[1].Str;
			propertyAddition.param_1 = d[2].Str;
			propertyAddition.param_value_1 = d[3].Str;
			SystemConfig.AdditionalPropertyTable.Add(propertyAddition.additional_property_id, propertyAddition);
		}
	}

	/// <summary>
	/// Row parser for "Event": fills a table and a parallel key list. A key is appended only when
	/// its id is new, so the list holds each id once in arrival order, and null clears both
	/// together.
	/// </summary>
	public void JsonDataParseEvent(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.SpecialEventTable.Clear();
			SystemConfig.SpecialEventKeys.Clear();
			return;
		}
		if (!SystemConfig.SpecialEventTable.ContainsKey(d[0].Str))
		{
			SystemStruct.SpecialEvent specialEvent = default(SystemStruct.SpecialEvent);
			specialEvent.ID = d[0].Str;
			specialEvent.Type = d[1].Str;
			specialEvent.Property = d[2].Str;
			specialEvent.Resource = d[3].Str;
			specialEvent.Character_Hint = d[4].Str;
			SystemConfig.SpecialEventTable.Add(specialEvent.ID, specialEvent);
			SystemConfig.SpecialEventKeys.Add(specialEvent.ID);
		}
	}

	/// <summary>
	/// Row parser for "Level": max energy, leadership and needed experience stored under the level
	/// string in column 0.
	/// </summary>
	public void JsonDataParseLevel(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.PlayerLevelTable.Clear();
			return;
		}
		if (!SystemConfig.PlayerLevelTable.ContainsKey(d[0].Str))
		{
			SystemStruct.UserLevelProperty userLevelProperty = default(SystemStruct.UserLevelProperty);
			userLevelProperty.Level = d[0].Str;
			userLevelProperty.MaxEnergy = d[1].Str;
			userLevelProperty.MaxLeadership = d[2].Str;
			userLevelProperty.UpgradeNeedExp = d[3].Str;
			SystemConfig.PlayerLevelTable.Add(userLevelProperty.Level, userLevelProperty);
		}
	}

	/// <summary>
	/// Row parser for "Monsterai": maps an AI id to the single string in column 1, and the first
	/// row wins.
	/// </summary>
	public void JsonDataParseMonsterai(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.MonsterAI.Clear();
			return;
		}
		if (!SystemConfig.MonsterAI.ContainsKey(d[0].Str))
		{
			SystemConfig.MonsterAI.Add(d[0].Str, d[1].Str);
		}
	}

	/// <summary>
	/// Row parser for "Monsterevent": groups AI events by monster AI id in the same list-per-key
	/// way as pet evolutions, skipping identical events.
	/// </summary>
	public void JsonDataParseMonsterevent(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.MonsterAIEvent.Clear();
			return;
		}
		SystemStruct.MonsterAIEvent monsterAIEvent = default(SystemStruct.MonsterAIEvent);
		monsterAIEvent.monster_ai_id = d[0].Str;
		monsterAIEvent.skill_event_type = d[1].Str;
		monsterAIEvent.event_param = d[2].Str;
		monsterAIEvent.event_rate = d[3].Str;
		monsterAIEvent.event_times = d[4].Str;
		monsterAIEvent.event_param_adt = d[5].Str;
		List<SystemStruct.MonsterAIEvent> list = new List<SystemStruct.MonsterAIEvent>();
		list.Add(monsterAIEvent);
		if (SystemConfig.MonsterAIEvent.ContainsKey(monsterAIEvent.monster_ai_id))
		{
			if (!((List<SystemStruct.MonsterAIEvent>)SystemConfig.MonsterAIEvent[monsterAIEvent.monster_ai_id]).Contains(monsterAIEvent))
			{
				((List<SystemStruct.MonsterAIEvent>)SystemConfig.MonsterAIEvent[monsterAIEvent.monster_ai_id]).Add(monsterAIEvent);
			}
		}
		else
		{
			SystemConfig.MonsterAIEvent.Add(monsterAIEvent.monster_ai_id, list);
		}
	}

	/// <summary>
	/// Row parser for "Monsterskill": collects skill ids (column 1) per monster (column 0) and
	/// skips a repeated skill.
	/// </summary>
	public void JsonDataParseMonsterskill(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.MonsterSkill.Clear();
			return;
		}
		List<string> list = new List<string>();
		list.Add(d[1].Str);
		if (SystemConfig.MonsterSkill.ContainsKey(d[0].Str))
		{
			if (!((List<string>)SystemConfig.MonsterSkill[d[0].Str]).Contains(d[1].Str))
			{
				((List<string>)SystemConfig.MonsterSkill[d[0].Str]).Add(d[1].Str);
			}
		}
		else
		{
			SystemConfig.MonsterSkill.Add(d[0].Str, list);
		}
	}

	/// <summary>
	/// Row parser for "Weather": table plus an ordered key list, kept in step as in
	/// JsonDataParseEvent.
	/// </summary>
	public void JsonDataParseWeather(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.WeatherTable.Clear();
			SystemConfig.WeatherKeys.Clear();
			return;
		}
		if (!SystemConfig.WeatherTable.ContainsKey(d[0].Str))
		{
			SystemStruct.Weather weather = default(SystemStruct.Weather);
			weather.weather_id = d[0].Str;
			weather.weather_effect_type = d[1].Str;
			weather.weather_param = d[2].Str;
			SystemConfig.WeatherTable.Add(weather.weather_id, weather);
			SystemConfig.WeatherKeys.Add(weather.weather_id);
		}
	}

	/// <summary>
	/// Row parser for "Shop": appends a nine-column recharge product to a list and skips an exact
	/// repeat.
	/// </summary>
	public void JsonDataParseShop(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.RechargeList.Clear();
			return;
		}
		SystemStruct.Recharge recharge = default(SystemStruct.Recharge);
		recharge.product_id = d[0].Str;
		recharge.product_name = d[1].Str;
		recharge.product_desc = d[2].Str;
		recharge.item_id = d[3].Str;
		recharge.item_amount = d[4].Str;
		recharge.item_price = d[5].Str;
		recharge.amount_limit = d[6].Str;
		recharge.recommend_state = d[7].Str;
		recharge.icon = d[8].Str;
		if (!SystemConfig.RechargeList.Contains(recharge))
		{
			SystemConfig.RechargeList.Add(recharge);
		}
	}

	/// <summary>
	/// Row parser for "Configinitpet": keeps only columns 0, 1 and 8 of the row, as a three-string
	/// array.
	/// </summary>
	public void JsonDataParseConfiginitpet(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.SelectCaptainList.Clear();
			return;
		}
		string[] value = new string[]
		{
			d[0].Str,
			d[1].Str,
			d[8].Str
		};
		if (!SystemConfig.SelectCaptainList.Contains(value))
		{
			SystemConfig.SelectCaptainList.Add(value);
		}
	}

	/// <summary>
	/// Row parser for "Configgoodsprice": writes six price strings straight into ChargesInfo. It
	/// has no null branch, and each row overwrites the previous values.
	/// </summary>
	public void JsonDataParseConfiggoodsprice(JSONArray d)
	{
		SystemConfig.ChargesInfo.BagExpansion = d[0].Str;
		SystemConfig.ChargesInfo.Energy = d[1].Str;
		SystemConfig.ChargesInfo.Qiandao = d[2].Str;
		SystemConfig.ChargesInfo.BlackShopRefresh = d[3].Str;
		SystemConfig.ChargesInfo.PveClearCD = d[4].Str;
		SystemConfig.ChargesInfo.PveBuyTimes = d[5].Str;
	}

	/// <summary>
	/// Row parser for "Configparams": columns 0–4 and 10 go through int.Parse, so a non-integer
	/// there throws FormatException. Columns 5–8 are not read. Column 9 sets the channel id just
	/// before MusicController.OpenUmeng is called.
	/// </summary>
	public void JsonDataParseConfigparams(JSONArray d)
	{
		SystemConfig.ConfigInfo.init_coins = int.Parse(d[0].Str);
		SystemConfig.ConfigInfo.init_diamond = int.Parse(d[1].Str);
		SystemConfig.ConfigInfo.bag_space = int.Parse(d[2].Str);
		SystemConfig.ConfigInfo.buy_bag_space_onece_add = int.Parse(d[3].Str);
		SystemConfig.ConfigInfo.energy_auto_add_times = int.Parse(d[4].Str);
		SystemConfig.ConfigInfo.OpenWarshipLevel = int.Parse(d[10].Str);
		BasicConfig.UmengChannelId = d[9].Str;
		MusicController.Instance.OpenUmeng();
	}

	/// <summary>
	/// Row parser for "Configvip": the key is the table's current count, so rows become levels 0,
	/// 1, 2 in arrival order. For example, after three rows the next row gets key 3 and VIPLevel
	/// "3".
	/// </summary>
	public void JsonDataParseConfigvip(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.VipTable.Clear();
			return;
		}
		if (!SystemConfig.VipTable.ContainsKey(SystemConfig.VipTable.Count))
		{
			SystemStruct.VIP vIP = default(SystemStruct.VIP);
			vIP.buy_arena_times = d[0].Str;
			vIP.buy_coin_times = d[1].Str;
			vIP.buy_energy_times = d[2].Str;
			vIP.stage_raids_times = d[3].Str;
			vIP.stage_exp_get_addition = d[4].Str;
			vIP.stage_coin_get_addition = d[5].Str;
			vIP.black_market_level = d[6].Str;
			vIP.warship_number = d[7].Str;
			vIP.pet_level_up_exp_addition = d[8].Str;
			vIP.rmb_cost = d[9].Str;
			vIP.black_refresh_times = d[10].Str;
			vIP.vip_award_tools = d[11].Str;
			vIP.free_lottery_tickets = d[12].Str;
			vIP.VIPLevel = SystemConfig.VipTable.Count.ToString();
			SystemConfig.VipTable.Add(SystemConfig.VipTable.Count, vIP);
		}
	}

	/// <summary>
	/// Row parser for "Configpvp": appends a (level, name, limit) triple and skips an exact repeat.
	/// </summary>
	public void JsonDataParseConfigpvp(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.PvpTable.Clear();
			return;
		}
		SystemStruct.PvpLevel pvpLevel = default(SystemStruct.PvpLevel);
		pvpLevel.level = d[0].Str;
		pvpLevel.name = d[1].Str;
		pvpLevel.limit = d[2].Str;
		if (!SystemConfig.PvpTable.Contains(pvpLevel))
		{
			SystemConfig.PvpTable.Add(pvpLevel);
		}
	}

	/// <summary>
	/// Row parser for "Configunlock": the three integer prices in columns 0–2 are added in order,
	/// each only if not already present. For example, row ["10","20","10"] leaves [10, 20].
	/// </summary>
	public void JsonDataParseConfigunlock(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.UnlockPosPriceList.Clear();
			return;
		}
		if (!SystemConfig.UnlockPosPriceList.Contains(int.Parse(d[0].Str)))
		{
			SystemConfig.UnlockPosPriceList.Add(int.Parse(d[0].Str));
		}
		if (!SystemConfig.UnlockPosPriceList.Contains(int.Parse(d[1].Str)))
		{
			SystemConfig.UnlockPosPriceList.Add(int.Parse(d[1].Str));
		}
		if (!SystemConfig.UnlockPosPriceList.Contains(int.Parse(d[2].Str)))
		{
			SystemConfig.UnlockPosPriceList.Add(int.Parse(d[2].Str));
		}
	}

	/// <summary>
	/// Row parser for "Warship": 26 columns, made up of identity, two states with unlock costs and
	/// five part slots with unlock costs, appended unless an identical warship is already listed.
	/// </summary>
	public void JsonDataParseWarship(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.WarshipList.Clear();
			return;
		}
		SystemStruct.Warship warship = default(SystemStruct.Warship);
		warship.warship_id = d[0].Str;
		warship.warship_name = d[1].Str;
		warship.warship_desc = d[2].Str;
		warship.warship_res = d[3].Str;
		warship.open_vip_level = d[4].Str;
		warship.state_1_id = d[5].Str;
		warship.state_1_unlock_item = d[6].Str;
		warship.state_1_unlock_amount = d[7].Str;
		warship.state_2_id = d[8].Str;
		warship.state_2_unlock_item = d[9].Str;
		warship.state_2_unlock_amount = d[10].Str;
		warship.part_1_type = d[11].Str;
		warship.part_1_unlock_item = d[12].Str;
		warship.part_1_unlock_amount = d[13].Str;
		warship.part_2_type = d[14].Str;
		warship.part_2_unlock_item = d[15].Str;
		warship.part_2_unlock_amount = d[16].Str;
		warship.part_3_type = d[17].Str;
		warship.part_3_unlock_item = d[18].Str;
		warship.part_3_unlock_amount = d[19].Str;
		warship.part_4_type = d[20].Str;
		warship.part_4_unlock_item = d[21].Str;
		warship.part_4_unlock_amount = d[22].Str;
		warship.part_5_type = d[23].Str;
		warship.part_5_unlock_item = d[24].Str;
		warship.part_5_unlock_amount = d[25].Str;
		if (!SystemConfig.WarshipList.Contains(warship))
		{
			SystemConfig.WarshipList.Add(warship);
		}
	}

	/// <summary>
	/// Row parser for "Treasure": a box id mapped to the key item and amount that open it; the
	/// first row wins.
	/// </summary>
	public void JsonDataParseTreasure(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.BoxTable.Clear();
			return;
		}
		if (!SystemConfig.BoxTable.ContainsKey(d[0].Str))
		{
			SystemStruct.Box box = default(SystemStruct.Box);
			box.box_id = d[0].Str;
			box.key_id = d[1].Str;
			box.key_amount = d[2].Str;
			SystemConfig.BoxTable.Add(box.box_id, box);
		}
	}

	/// <summary>
	/// Row parser for "Resorigin": column 1 must be a JSON array; its strings become the list
	/// stored under column 0.
	/// </summary>
	public void JsonDataParseResorigin(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.ResOriginTable.Clear();
			return;
		}
		if (!SystemConfig.ResOriginTable.ContainsKey(d[0].Str))
		{
			List<string> list = new List<string>();
			for (int i = 0; i < d[1].Array.Length; i++)
			{
				list.Add(d[1].Array[i].Str);
			}
			SystemConfig.ResOriginTable.Add(d[0].Str, list);
		}
	}

	/// <summary>
	/// Row parser for "Petdecompose": every element of the row is appended as a pet id, with no
	/// duplicate check, so a row of five ids adds five entries.
	/// </summary>
	public void JsonDataParsePetdecompose(JSONArray d)
	{
		if (d == null)
		{
			SystemConfig.CanChaiJiePetLIst.Clear();
		}
		else
		{
			for (int i = 0; i < d.Length; i++)
			{
				SystemConfig.CanChaiJiePetLIst.Add(d[i].Str);
			}
		}
	}

	/// <summary>
	/// Start's version check. It asks the server for the data version, the accepted client version
	/// and four asset versions, then either blocks with an alert or arms Update's asset phase.
	/// </summary>
	public IEnumerator CheckSystemDataVersion()
	{
		string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/vercheck", null, false);
		string requestString = string.Empty;
		yield return base.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
		{
			requestString = value;
		}, null, true, null));
		Debua.TORVEFEN(requestString, null);
		// Passes its own coroutine name along with the raw reply; an empty result ends the check
		// without changing any phase field.
		string text = HttpClass.WebReturnDelegateString(requestString, this, "CheckSystemDataVersion");
		if (string.IsNullOrEmpty(text))
		{
			yield break;
		}
		// Reply layout: [0] integer data version, [1] client version string, [2] array of model,
		// UI, music and scene versions, each read with int.Parse.
		JSONArray d = (JSONArray)JSONArray.Parse(text);
		int num = int.Parse(d[0].Str);
		string str = d[1].Str;
		JSONArray array = d[2].Array;
		NetworkResources.modeVersion = int.Parse(array[0].Str);
		NetworkResources.uiVersion = int.Parse(array[1].Str);
		NetworkResources.musicVersion = int.Parse(array[2].Str);
		NetworkResources.SceneVersion = int.Parse(array[3].Str);
		UnityEngine.Debug.Log(array.ToString());
		// On a client version mismatch, only the alert is shown; the phase fields stay at their
		// defaults, so Update never starts any download.
		if (str != "a0.3.0")
		{
			AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][14], new UIEventListener.VoidDelegate(MusicController.Instance.cancelLoginAlertCancel));
		}
		else
		{
			// The stored version is written as 0 just before it is read, so the comparison is
			// always against 0 and any server number other than 0 turns needDownSystemData on.
			UnityEngine.PlayerPrefs.SetInt("SystemDataVersion", 0);
			if (num != UnityEngine.PlayerPrefs.GetInt("SystemDataVersion", 0))
			{
				this.needDownSystemData = true;
			}
			if (this.needDownSystemData)
			{
				UnityEngine.PlayerPrefs.SetInt("SystemDataVersion", num);
			}
			// Arms Update's first branch: with startStep 0, startDownStep 1 and startDown false,
			// the next frame runs startDownByStep0_1.
			InitSystemData.startStep = 0;
			InitSystemData.startDownStep = 1;
			InitSystemData.startDown = false;
		}
		yield break;
	}

	/// <summary>
	/// Empties every table the row parsers fill (ServerList is not touched), so a phase-1 load
	/// always starts from nothing.
	/// </summary>
	private void ClearSystemTabel()
	{
		SystemConfig.ResTable.Clear();
		SystemConfig.ComposeTable.Clear();
		SystemConfig.RefitPartsTable.Clear();
		SystemConfig.PetTable.Clear();
		SystemConfig.PetLevelExpTableList.Clear();
		SystemConfig.PetEvolutionTable.Clear();
		SystemConfig.PetEvolutionMeterialTable.Clear();
		SystemConfig.PetEvolutionTreeList.Clear();
		SystemConfig.SkillTable.Clear();
		SystemConfig.StateTable.Clear();
		SystemConfig.WorldTable.Clear();
		SystemConfig.WorldBonus.Clear();
		SystemConfig.StageTable.Clear();
		SystemConfig.StageList.Clear();
		SystemConfig.StageDropTable.Clear();
		SystemConfig.StageStarTable.Clear();
		SystemConfig.AdditionalPropertyTable.Clear();
		SystemConfig.SpecialEventTable.Clear();
		SystemConfig.SpecialEventKeys.Clear();
		SystemConfig.PlayerLevelTable.Clear();
		SystemConfig.MonsterAI.Clear();
		SystemConfig.MonsterAIEvent.Clear();
		SystemConfig.MonsterSkill.Clear();
		SystemConfig.WeatherTable.Clear();
		SystemConfig.WeatherKeys.Clear();
		SystemConfig.RechargeList.Clear();
		SystemConfig.SelectCaptainList.Clear();
		SystemConfig.VipTable.Clear();
		SystemConfig.PvpTable.Clear();
		SystemConfig.UnlockPosPriceList.Clear();
		SystemConfig.WarshipList.Clear();
		SystemConfig.BoxTable.Clear();
		SystemConfig.ResOriginTable.Clear();
		SystemConfig.CanChaiJiePetLIst.Clear();
	}

	/// <summary>
	/// Each of these four forwards to one NetworkResources download and changes none of the phase
	/// fields.
	/// </summary>
	public void startDownByStep0_1()
	{
		NetworkResources.GetInstance().startDownloadMusic();
	}

	public void startDownByStep0_2()
	{
		NetworkResources.GetInstance().startDownloadModelRes();
	}

	public void startDownByStep0_3()
	{
		NetworkResources.GetInstance().startDownloaUI();
	}

	public void startDownByStep0_4()
	{
		NetworkResources.GetInstance().startDownloaScene();
	}

	/// <summary>
	/// Phase-1 bulk request. Setting IsInitSystemData turns the watchdog on. The reply is not read
	/// here; progress is tracked only through DataList and CurrentLineCount.
	/// </summary>
	public IEnumerator startDownByStep1()
	{
		UIClass.IsInitSystemData = true;
		// CMDStr is empty until parseData reads a "cmd" row, so before parsing the post sends
		// sys_data_act with an empty value.
		string postString = "sys_data_act=" + this.CMDStr;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/sysdata", postString, false);
		string requestString = string.Empty;
		yield return base.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
		{
			requestString = value;
		}, httpString[1], false, delegate(RequestState value)
		{
			// Keeps the request handle so CheckDownLoadDataState can abort a stalled download.
			this.webState = value;
		}));
		yield break;
	}

	/// <summary>
	/// Compose step. It fetches or reads the cache, rebuilds ComposeTable keyed by fragment id,
	/// then moves on to step 3. The PlayerPrefs key is built from startStep, so it reads
	/// "startDownByStep2" only while startStep is 2.
	/// </summary>
	public IEnumerator startDownByStep2()
	{
		string request = string.Empty;
		if (this.needDownSystemData)
		{
			string postString = "act=list";
			string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/compose", postString, false);
			string requestString = string.Empty;
			yield return base.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
			{
				requestString = value;
			}, httpString[1], true, null));
			Debua.TORVEFEN(requestString, null);
			// Passes this coroutine's name with the reply; an empty result ends the step with
			// startDown still true and startStep unchanged.
			request = HttpClass.WebReturnDelegateString(requestString, this, "startDownByStep" + InitSystemData.startStep.ToString());
			if (string.IsNullOrEmpty(request))
			{
				yield break;
			}
			// A reply of the literal text "null" is not cached, so the previously cached copy
			// stays in PlayerPrefs.
			if (request != "null")
			{
				UnityEngine.PlayerPrefs.SetString("startDownByStep" + InitSystemData.startStep.ToString(), request);
			}
		}
		else
		{
			// Offline path: GetString with a null default returns null when nothing is cached, and
			// the null check below then leaves the table empty.
			request = UnityEngine.PlayerPrefs.GetString("startDownByStep" + InitSystemData.startStep.ToString(), null);
		}
		// Cleared whether or not a reply exists, so a missing cache leaves compose data empty
		// rather than stale.
		SystemConfig.ComposeTable.Clear();
		if (request != null)
		{
			JSONArray json = (JSONArray)JSONArray.Parse(request);
			IEnumerator<JSONValue> enumerator = json.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					JSONValue val = enumerator.Current;
					// Each element is re-serialized and parsed again as its own array before
					// columns are read.
					JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
					SystemStruct.Compose compose = default(SystemStruct.Compose);
					compose.item_id = d[0].Str;
					compose.frag_id = d[1].Str;
					compose.frag_amount = d[2].Str;
					// This loop does not check for an existing key before Add, unlike
					// JsonDataParseCompose, so a fragment id repeated in the reply reaches Add a
					// second time.
					SystemConfig.ComposeTable.Add(compose.frag_id, compose);
					d = null;
					val = null;
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
		}
		// Advancing startStep also changes which coroutine the watchdog restarts and which cache
		// key the next step uses.
		InitSystemData.startStep = 3;
		InitSystemData.startDown = false;
		yield break;
	}

	/// <summary>
	/// Part step. It follows the same fetch-or-cache pattern as step 2 and rebuilds RefitPartsTable
	/// from six-column rows keyed by part id, then moves on to step 4.
	/// </summary>
	public IEnumerator startDownByStep3()
	{
		string request = string.Empty;
		if (this.needDownSystemData)
		{
			string postString = "act=list";
			string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/part", postString, false);
			string requestString = string.Empty;
			yield return base.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
			{
				requestString = value;
			}, httpString[1], true, null));
			Debua.TORVEFEN(requestString, null);
			request = HttpClass.WebReturnDelegateString(requestString, this, "startDownByStep" + InitSystemData.startStep.ToString());
			if (string.IsNullOrEmpty(request))
			{
				yield break;
			}
			if (request != "null")
			{
				UnityEngine.PlayerPrefs.SetString("startDownByStep" + InitSystemData.startStep.ToString(), request);
			}
		}
		else
		{
			request = UnityEngine.PlayerPrefs.GetString("startDownByStep" + InitSystemData.startStep.ToString(), null);
		}
		// Cleared before the null check, so a missing cache empties the parts table.
		SystemConfig.RefitPartsTable.Clear();
		if (request != null)
		{
			JSONArray json = (JSONArray)JSONArray.Parse(request);
			IEnumerator<JSONValue> enumerator = json.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					JSONValue val = enumerator.Current;
					JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
					SystemStruct.RefitParts part = default(SystemStruct.RefitParts);
					part.part_id = d[0].Str;
					part.part_type = d[1].Str;
					part.refit_target = d[2].Str;
					part.target_pet_id = d[3].Str;
					part.additional_property_id = d[4].Str;
					part.state_id = d[5].Str;
					SystemConfig.RefitPartsTable.Add(part.part_id, part);
					d = null;
					val = null;
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
		}
		InitSystemData.startStep = 4;
		InitSystemData.startDown = false;
		yield break;
	}

	/// <summary>
	/// Pet step. The reply is one JSON object whose optional sections (list, exp, evo, meterial,
	/// evo_tree, decompose) each rebuild one table. A section that is absent or the text "null"
	/// leaves that table as it was.
	/// </summary>
	public IEnumerator startDownByStep4()
	{
		string request = string.Empty;
		if (this.needDownSystemData)
		{
			string postString = "act=list";
			string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/pet", postString, false);
			string requestString = string.Empty;
			yield return base.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
			{
				requestString = value;
			}, httpString[1], true, null));
			Debua.TORVEFEN(requestString, null);
			request = HttpClass.WebReturnDelegateString(requestString, this, "startDownByStep" + InitSystemData.startStep.ToString());
			if (string.IsNullOrEmpty(request))
			{
				yield break;
			}
			if (request != "null")
			{
				UnityEngine.PlayerPrefs.SetString("startDownByStep" + InitSystemData.startStep.ToString(), request);
			}
		}
		else
		{
			request = UnityEngine.PlayerPrefs.GetString("startDownByStep" + InitSystemData.startStep.ToString(), null);
		}
		// No null check here: on the offline path, a missing cache reaches JSONObject.Parse as
		// null.
		JSONObject json = JSONObject.Parse(request);
		if (json.ContainsKey("list") && json["list"] != null && json["list"].ToString() != "null")
		{
			Debua.TORVEFEN(json["list"].ToString(), null);
			SystemConfig.PetTable.Clear();
			IEnumerator<JSONValue> enumerator = json["list"].Array.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					JSONValue val = enumerator.Current;
					SystemStruct.Pet result = default(SystemStruct.Pet);
					JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
					result.pet_id = d[0].Str;
					result.added_level = d[1].Str;
					result.leadership = d[2].Str;
					result.max_level = d[3].Str;
					result.exp_group_id = d[4].Str;
					result.main_property = d[5].Str;
					result.secondary_property = d[6].Str;
					result.move_direction = d[7].Str;
					result.speed_move_direction = d[8].Str;
					result.is_flyer = d[9].Str;
					result.main_skill = d[10].Str;
					result.passive_skill = d[11].Str;
					result.refit_position_num = d[12].Str;
					result.exp_value = d[13].Str;
					result.attack_times = d[14].Str;
					result.attack_factor_a = d[15].Str;
					result.attack_factor_b = d[16].Str;
					result.attack_factor_c = d[17].Str;
					result.hp_factor_a = d[18].Str;
					result.hp_factor_b = d[19].Str;
					result.hp_factor_c = d[20].Str;
					result.defense_factor_a = d[21].Str;
					result.defense_factor_b = d[22].Str;
					result.defense_factor_c = d[23].Str;
					result.crit_factor_a = d[24].Str;
					result.crit_factor_b = d[25].Str;
					result.crit_factor_c = d[26].Str;
					result.dodge_factor_a = d[27].Str;
					result.dodge_factor_b = d[28].Str;
					result.dodge_factor_c = d[29].Str;
					result.pet_model = d[30].Str;
					result.pet_type = d[31].Str;
					result.atk_add_limit = d[32].Str;
					result.hp_add_limit = d[33].Str;
					// The resource entry is read without a presence check, so every pet id in the
					// list must already be in ResTable. Column 34 (is_def) is not read on this
					// path.
					SystemStruct.ResourceType res = (SystemStruct.ResourceType)SystemConfig.ResTable[result.pet_id];
					result.pet_name = res.Name;
					result.pet_icon = res.Icon;
					result.pet_star = res.Star;
					result.sell_price = res.Price;
					SystemConfig.PetTable.Add(result.pet_id, result);
					d = null;
					val = null;
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
		}
		if (json.ContainsKey("exp") && json["exp"] != null && json["exp"].ToString() != "null")
		{
			Debua.TORVEFEN(json["exp"].ToString(), null);
			SystemConfig.PetLevelExpTableList.Clear();
			IEnumerator<JSONValue> enumerator2 = json["exp"].Array.GetEnumerator();
			try
			{
				while (enumerator2.MoveNext())
				{
					JSONValue val = enumerator2.Current;
					SystemStruct.PetLevelExp result2 = default(SystemStruct.PetLevelExp);
					JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
					result2.exp_group_id = d[0].Str;
					result2.pet_level = d[1].Str;
					result2.upgrade_need_exp = d[2].Str;
					// Same composite "group_level" key as JsonDataParsePetexp, but added without a
					// presence check.
					SystemConfig.PetLevelExpTableList.Add(result2.exp_group_id + "_" + result2.pet_level, result2.upgrade_need_exp);
					d = null;
					val = null;
				}
			}
			finally
			{
				if (enumerator2 != null)
				{
					enumerator2.Dispose();
				}
			}
		}
		if (json.ContainsKey("evo") && json["evo"] != null && json["evo"].ToString() != "null")
		{
			Debua.TORVEFEN("evolution : " + json["evo"].ToString(), null);
			SystemConfig.PetEvolutionTable.Clear();
			IEnumerator<JSONValue> enumerator3 = json["evo"].Array.GetEnumerator();
			try
			{
				while (enumerator3.MoveNext())
				{
					JSONValue val = enumerator3.Current;
					SystemStruct.PetEvolution result3 = default(SystemStruct.PetEvolution);
					JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
					result3.evolution_id = d[0].Str;
					result3.pet_id = d[1].Str;
					result3.target_pet_id = d[2].Str;
					result3.level_retain = d[3].Str;
					result3.coins_resume = d[4].Str;
					result3.type = d[5].Str;
					List<SystemStruct.PetEvolution> list = new List<SystemStruct.PetEvolution>();
					list.Add(result3);
					// Groups evolutions by pet id like JsonDataParsePetevo, but appends without
					// the equality check, so repeated rows are kept.
					if (SystemConfig.PetEvolutionTable.ContainsKey(result3.pet_id))
					{
						((List<SystemStruct.PetEvolution>)SystemConfig.PetEvolutionTable[result3.pet_id]).Add(result3);
					}
					else
					{
						SystemConfig.PetEvolutionTable.Add(result3.pet_id, list);
					}
					d = null;
					val = null;
				}
			}
			finally
			{
				if (enumerator3 != null)
				{
					enumerator3.Dispose();
				}
			}
		}
		if (json.ContainsKey("meterial") && json["meterial"] != null && json["meterial"].ToString() != "null")
		{
			Debua.TORVEFEN(json["meterial"].ToString(), null);
			SystemConfig.PetEvolutionMeterialTable.Clear();
			IEnumerator<JSONValue> enumerator4 = json["meterial"].Array.GetEnumerator();
			try
			{
				while (enumerator4.MoveNext())
				{
					JSONValue val = enumerator4.Current;
					SystemStruct.PetEvolutionMeterial result4 = default(SystemStruct.PetEvolutionMeterial);
					// Material entries arrive here as objects with "id" and an "items" array, not
					// as the positional arrays JsonDataParsePetmeterial reads.
					JSONObject d = JSONObject.Parse(val.ToString());
					result4.evolution_id = d["id"].Str;
					result4.item_ids = new List<string>();
					IEnumerator<JSONValue> enumerator5 = d["items"].Array.GetEnumerator();
					try
					{
						while (enumerator5.MoveNext())
						{
							JSONValue v = enumerator5.Current;
							result4.item_ids.Add(v.Str);
						}
					}
					finally
					{
						if (enumerator5 != null)
						{
							enumerator5.Dispose();
						}
					}
					SystemConfig.PetEvolutionMeterialTable.Add(result4.evolution_id, result4);
					d = null;
					val = null;
				}
			}
			finally
			{
				if (enumerator4 != null)
				{
					enumerator4.Dispose();
				}
			}
		}
		if (json.ContainsKey("evo_tree") && json["evo_tree"] != null && json["evo_tree"].ToString() != "null")
		{
			Debua.TORVEFEN(json["evo_tree"].ToString(), null);
			SystemConfig.PetEvolutionTreeList.Clear();
			IEnumerator<JSONValue> enumerator6 = json["evo_tree"].Array.GetEnumerator();
			try
			{
				while (enumerator6.MoveNext())
				{
					JSONValue val = enumerator6.Current;
					SystemStruct.PetEvolutionTree result5 = default(SystemStruct.PetEvolutionTree);
					JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
					result5.pet_id = d[0].Str;
					result5.target_pet_id = d[1].Str;
					SystemConfig.PetEvolutionTreeList.Add(result5);
					d = null;
					val = null;
				}
			}
			finally
			{
				if (enumerator6 != null)
				{
					enumerator6.Dispose();
				}
			}
		}
		if (json.ContainsKey("decompose") && json["decompose"] != null && json["decompose"].ToString() != "null")
		{
			Debua.TORVEFEN(json["decompose"].ToString(), null);
			SystemConfig.CanChaiJiePetLIst.Clear();
			IEnumerator<JSONValue> enumerator7 = json["decompose"].Array.GetEnumerator();
			try
			{
				while (enumerator7.MoveNext())
				{
					JSONValue val = enumerator7.Current;
					SystemConfig.CanChaiJiePetLIst.Add(val.Str);
				}
			}
			finally
			{
				if (enumerator7 != null)
				{
					enumerator7.Dispose();
				}
			}
		}
		// Rebuilt right away so the tree reflects the evolution data loaded in this step.
		SystemConfig.InitPetEvolutionTree();
		json = null;
		InitSystemData.startStep = 5;
		InitSystemData.startDown = false;
		yield break;
	}

	/// <summary>
	/// Skill step. It fills SkillTable using the same column layout as JsonDataParseSkill: column
	/// 18 is the state-id array and the string columns resume at 19.
	/// </summary>
	public IEnumerator startDownByStep5()
	{
		string request = string.Empty;
		if (this.needDownSystemData)
		{
			string postString = "act=list";
			string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/skill", postString, false);
			string requestString = string.Empty;
			yield return base.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
			{
				requestString = value;
			}, httpString[1], true, null));
			Debua.TORVEFEN(requestString, null);
			request = HttpClass.WebReturnDelegateString(requestString, this, "startDownByStep" + InitSystemData.startStep.ToString());
			if (string.IsNullOrEmpty(request))
			{
				yield break;
			}
			if (request != "null")
			{
				UnityEngine.PlayerPrefs.SetString("startDownByStep" + InitSystemData.startStep.ToString(), request);
			}
		}
		else
		{
			request = UnityEngine.PlayerPrefs.GetString("startDownByStep" + InitSystemData.startStep.ToString(), null);
		}
		// A missing cache skips the whole block, so SkillTable keeps its previous contents because
		// it is only cleared inside.
		if (request != null)
		{
			JSONArray json = (JSONArray)JSONArray.Parse(request);
			Debua.TORVEFEN(json.ToString(), null);
			SystemConfig.SkillTable.Clear();
			IEnumerator<JSONValue> enumerator = json.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					JSONValue val = enumerator.Current;
					SystemStruct.SkillProperty skill = default(SystemStruct.SkillProperty);
					JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
					skill.skill_id = d[0].Str;
					skill.skill_name = d[1].Str;
					skill.froze_time = d[2].Str;
					skill.effect_target = d[3].Str;
					skill.effect_area = d[4].Str;
					skill.effect_distance = d[5].Str;
					skill.effect_limit = d[6].Str;
					skill.launch_time = d[7].Str;
					skill.harm_property = d[8].Str;
					skill.harm_param = d[9].Str;
					skill.harm_factor_a = d[10].Str;
					skill.harm_factor_b = d[11].Str;
					skill.harm_factor_c = d[12].Str;
					skill.change_other_cur_hp = d[13].Str;
					skill.change_other_max_hp = d[14].Str;
					skill.skill_effect = d[15].Str;
					skill.effect_param_1 = d[16].Str;
					skill.effect_param_2 = d[17].Str;
					skill.state_hit_rate = d[19].Str;
					skill.skill_desc = d[20].Str;
					skill.skill_fx = d[21].Str;
					skill.skill_type = d[22].Str;
					skill.skill_character_hint = d[23].Str;
					if (d[18].Array != null)
					{
						skill.state_ids = new List<string>();
						IEnumerator<JSONValue> enumerator2 = d[18].Array.GetEnumerator();
						try
						{
							while (enumerator2.MoveNext())
							{
								JSONValue v = enumerator2.Current;
								skill.state_ids.Add(v.Str);
							}
						}
						finally
						{
							if (enumerator2 != null)
							{
								enumerator2.Dispose();
							}
						}
					}
					SystemConfig.SkillTable.Add(skill.skill_id, skill);
					d = null;
					val = null;
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
			json = null;
		}
		InitSystemData.startStep = 6;
		InitSystemData.startDown = false;
		yield break;
	}

	/// <summary>
	/// State step. Unlike steps 2–5, the reply is cached even when it is the text "null".
	/// StateTable is cleared before the null check, so a missing cache empties it.
	/// </summary>
	public IEnumerator startDownByStep6()
	{
		string request = string.Empty;
		if (this.needDownSystemData)
		{
			string postString = "act=list";
			string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/state", postString, false);
			string requestString = string.Empty;
			yield return base.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
			{
				requestString = value;
			}, httpString[1], true, null));
			Debua.TORVEFEN(requestString, null);
			request = HttpClass.WebReturnDelegateString(requestString, this, "startDownByStep" + InitSystemData.startStep.ToString());
			if (string.IsNullOrEmpty(request))
			{
				yield break;
			}
			UnityEngine.PlayerPrefs.SetString("startDownByStep" + InitSystemData.startStep.ToString(), request);
		}
		else
		{
			request = UnityEngine.PlayerPrefs.GetString("startDownByStep" + InitSystemData.startStep.ToString(), null);
		}
		SystemConfig.StateTable.Clear();
		if (request != null)
		{
			JSONArray json = (JSONArray)JSONArray.Parse(request);
			IEnumerator<JSONValue> enumerator = json.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					JSONValue val = enumerator.Current;
					JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
					SystemStruct.StateProperty state = default(SystemStruct.StateProperty);
					state.state_id = d[0].Str;
					state.state_name = d[1].Str;
					state.state_effect = d[2].Str;
					state.state_icon = d[3].Str;
					state.state_group = d[4].Str;
					state.state_priority = d[5].Str;
					state.state_type = d[6].Str;
					state.state_duration = d[7].Str;
					state.time_gap = d[8].Str;
					state.disappear_type = d[9].Str;
					state.effect_target = d[10].Str;
					state.effect_result = d[11].Str;
					state.result_param = d[12].Str;
					state.no_harm_property = d[13].Str;
					state.not_harm_rate = d[14].Str;
					state.change_move_type = d[15].Str;
					state.additional_property_id = d[16].Str;
					state.event_trigger = d[17].Str;
					state.event_trigger_param = d[18].Str;
					state.is_halo = d[19].Str;
					state.halo_distance = d[20].Str;
					state.state_desc = d[21].Str;
					state.state_fx = d[22].Str;
					state.state_character_hint = d[23].Str;
					SystemConfig.StateTable.Add(state.state_id, state);
					d = null;
					val = null;
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
			json = null;
		}
		InitSystemData.startStep = 7;
		InitSystemData.startDown = false;
		yield break;
	}

	/// <summary>
	/// Map step. The reply is an object with "list" (13-column world rows) and "star_bonus"
	/// (three-column bonus rows). Both tables are cleared first, so a missing section leaves its
	/// table empty.
	/// </summary>
	public IEnumerator startDownByStep7()
	{
		string request = string.Empty;
		if (this.needDownSystemData)
		{
			string postString = "act=list";
			string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/map", postString, false);
			string requestString = string.Empty;
			yield return base.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
			{
				requestString = value;
			}, httpString[1], true, null));
			Debua.TORVEFEN(requestString, null);
			request = HttpClass.WebReturnDelegateString(requestString, this, "startDownByStep" + InitSystemData.startStep.ToString());
			if (string.IsNullOrEmpty(request))
			{
				yield break;
			}
			UnityEngine.PlayerPrefs.SetString("startDownByStep" + InitSystemData.startStep.ToString(), request);
		}
		else
		{
			request = UnityEngine.PlayerPrefs.GetString("startDownByStep" + InitSystemData.startStep.ToString(), null);
		}
		SystemConfig.WorldTable.Clear();
		SystemConfig.WorldBonus.Clear();
		JSONObject json = JSONObject.Parse(request);
		if (json.GetArray("list") != null)
		{
			IEnumerator<JSONValue> enumerator = json.GetArray("list").GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					JSONValue val = enumerator.Current;
					JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
					SystemStruct.World world = default(SystemStruct.World);
					world.map_id = d[0].Str;
					world.map_type = d[1].Str;
					world.map_name = d[2].Str;
					world.pre_map = d[3].Str;
					world.bonus_amount = d[4].Str;
					world.times_limit = d[5].Str;
					world.open_date = d[6].Str;
					world.open_time = d[7].Str;
					world.time_duration = d[8].Str;
					world.open_daily = d[9].Str;
					world.is_loop = d[10].Str;
					world.world_id = d[11].Str;
					world.world_name = d[12].Str;
					SystemConfig.WorldTable.Add(world.map_id, world);
					d = null;
					val = null;
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
		}
		if (json.GetArray("star_bonus") != null)
		{
			IEnumerator<JSONValue> enumerator2 = json.GetArray("star_bonus").GetEnumerator();
			try
			{
				while (enumerator2.MoveNext())
				{
					JSONValue val = enumerator2.Current;
					JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
					SystemStruct.WorldBonus worldBonus = default(SystemStruct.WorldBonus);
					worldBonus.bonus_1_star = d[0].Str;
					worldBonus.bonus_1_item = d[1].Str;
					worldBonus.bonus_1_amount = d[2].Str;
					SystemConfig.WorldBonus.Add(worldBonus);
					d = null;
					val = null;
				}
			}
			finally
			{
				if (enumerator2 != null)
				{
					enumerator2.Dispose();
				}
			}
		}
		json = null;
		InitSystemData.startStep = 8;
		InitSystemData.startDown = false;
		yield break;
	}

	/// <summary>
	/// Stage step. It clears all four stage tables, then fills StageList and StageTable from
	/// "list", StageDropTable from "drop" and StageStarTable from "star". Any section may be
	/// missing.
	/// </summary>
	public IEnumerator startDownByStep8()
	{
		string request = string.Empty;
		if (this.needDownSystemData)
		{
			string postString = "act=list";
			string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/stage", postString, false);
			string requestString = string.Empty;
			yield return base.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
			{
				requestString = value;
			}, httpString[1], true, null));
			Debua.TORVEFEN(requestString, null);
			request = HttpClass.WebReturnDelegateString(requestString, this, "startDownByStep" + InitSystemData.startStep.ToString());
			if (string.IsNullOrEmpty(request))
			{
				yield break;
			}
			UnityEngine.PlayerPrefs.SetString("startDownByStep" + InitSystemData.startStep.ToString(), request);
		}
		else
		{
			request = UnityEngine.PlayerPrefs.GetString("startDownByStep" + InitSystemData.startStep.ToString(), null);
		}
		SystemConfig.StageTable.Clear();
		SystemConfig.StageList.Clear();
		SystemConfig.StageDropTable.Clear();
		SystemConfig.StageStarTable.Clear();
		if (request != null)
		{
			JSONObject json = JSONObject.Parse(request);
			if (json.ContainsKey("list") && json.GetArray("list") != null)
			{
				IEnumerator<JSONValue> enumerator = json.GetArray("list").GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						JSONValue val = enumerator.Current;
						JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
						SystemStruct.Stage stage = default(SystemStruct.Stage);
						stage.stage_id = d[0].Str;
						stage.map_id = d[1].Str;
						stage.stage_name = d[2].Str;
						stage.invite_enable = d[3].Str;
						stage.stage_cate = d[4].Str;
						stage.pre_stage = d[5].Str;
						stage.energy = d[6].Str;
						stage.stage_areas = d[7].Str;
						stage.weather_effects = d[8].Str;
						stage.stage_desc = d[9].Str;
						stage.stage_order = d[10].Str;
						List<SystemStruct.Stage> list = new List<SystemStruct.Stage>();
						list.Add(stage);
						// StageList.Add has no presence check here, unlike JsonDataParseStage, so
						// stage ids in the reply are added as they come.
						SystemConfig.StageList.Add(stage.stage_id, stage);
						if (SystemConfig.StageTable.ContainsKey(stage.map_id))
						{
							((List<SystemStruct.Stage>)SystemConfig.StageTable[stage.map_id]).Add(stage);
						}
						else
						{
							SystemConfig.StageTable.Add(stage.map_id, list);
						}
						d = null;
						val = null;
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
			}
			if (json.ContainsKey("drop") && json.GetArray("drop") != null)
			{
				IEnumerator<JSONValue> enumerator2 = json.GetArray("drop").GetEnumerator();
				try
				{
					while (enumerator2.MoveNext())
					{
						JSONValue val = enumerator2.Current;
						JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
						string item_id = d[1].Str;
						List<string> list = new List<string>();
						list.Add(item_id);
						// Drop rows are grouped per stage id (column 0) without removing repeats,
						// so a stage listed twice with the same item holds that item twice.
						if (SystemConfig.StageDropTable.ContainsKey(d[0].Str))
						{
							((List<string>)SystemConfig.StageDropTable[d[0].Str]).Add(item_id);
						}
						else
						{
							SystemConfig.StageDropTable.Add(d[0].Str, list);
						}
						d = null;
						val = null;
					}
				}
				finally
				{
					if (enumerator2 != null)
					{
						enumerator2.Dispose();
					}
				}
			}
			if (json.ContainsKey("star") && json.GetArray("star") != null)
			{
				IEnumerator<JSONValue> enumerator3 = json.GetArray("star").GetEnumerator();
				try
				{
					while (enumerator3.MoveNext())
					{
						JSONValue val = enumerator3.Current;
						JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
						SystemStruct.StageStar stageStar = default(SystemStruct.StageStar);
						stageStar.stage_id = d[0].Str;
						stageStar.star_1_desc = d[1].Str;
						stageStar.star_1_type = d[2].Str;
						stageStar.star_1_param = d[3].Str;
						stageStar.star_2_desc = d[4].Str;
						stageStar.star_2_type = d[5].Str;
						stageStar.star_2_param = d[6].Str;
						stageStar.star_3_desc = d[7].Str;
						stageStar.star_3_type = d[8].Str;
						stageStar.star_3_param = d[9].Str;
						SystemConfig.StageStarTable.Add(stageStar.stage_id, stageStar);
						d = null;
						val = null;
					}
				}
				finally
				{
					if (enumerator3 != null)
					{
						enumerator3.Dispose();
					}
				}
			}
			json = null;
		}
		InitSystemData.startStep = 9;
		InitSystemData.startDown = false;
		yield break;
	}

	/// <summary>
	/// Property step. It rebuilds AdditionalPropertyTable from four-column rows. There is no null
	/// check before parsing, so the offline path depends on a cached copy existing.
	/// </summary>
	public IEnumerator startDownByStep9()
	{
		string request = string.Empty;
		if (this.needDownSystemData)
		{
			string postString = "act=list";
			string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/property", postString, false);
			string requestString = string.Empty;
			yield return base.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
			{
				requestString = value;
			}, httpString[1], true, null));
			Debua.TORVEFEN(requestString, null);
			request = HttpClass.WebReturnDelegateString(requestString, this, "startDownByStep" + InitSystemData.startStep.ToString());
			if (string.IsNullOrEmpty(request))
			{
				yield break;
			}
			UnityEngine.PlayerPrefs.SetString("startDownByStep" + InitSystemData.startStep.ToString(), request);
		}
		else
		{
			request = UnityEngine.PlayerPrefs.GetString("startDownByStep" + InitSystemData.startStep.ToString(), null);
		}
		SystemConfig.AdditionalPropertyTable.Clear();
		JSONArray json = (JSONArray)JSONArray.Parse(request);
		IEnumerator<JSONValue> enumerator = json.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				JSONValue val = enumerator.Current;
				JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
				SystemStruct.PropertyAddition property = default(SystemStruct.PropertyAddition);
				property.additional_property_id = d[0].Str;
				property.additional_type = d[1].Str;
				property.param_1 = d[2].Str;
				property.param_value_1 = d[3].Str;
				SystemConfig.AdditionalPropertyTable.Add(property.additional_property_id, property);
				d = null;
				val = null;
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		json = null;
		InitSystemData.startStep = 10;
		InitSystemData.startDown = false;
		yield break;
	}

	/// <summary>
	/// Event step. A reply of the text "null" keeps the previous event table and keys. Otherwise
	/// both are cleared and refilled in reply order, so SpecialEventKeys follows server order.
	/// </summary>
	public IEnumerator startDownByStep10()
	{
		string request = string.Empty;
		if (this.needDownSystemData)
		{
			string postString = "act=list";
			string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/event", postString, false);
			string requestString = string.Empty;
			yield return base.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
			{
				requestString = value;
			}, httpString[1], true, null));
			Debua.TORVEFEN(requestString, null);
			request = HttpClass.WebReturnDelegateString(requestString, this, "startDownByStep" + InitSystemData.startStep.ToString());
			if (string.IsNullOrEmpty(request))
			{
				yield break;
			}
			UnityEngine.PlayerPrefs.SetString("startDownByStep" + InitSystemData.startStep.ToString(), request);
		}
		else
		{
			request = UnityEngine.PlayerPrefs.GetString("startDownByStep" + InitSystemData.startStep.ToString(), null);
		}
		if (request != "null")
		{
			SystemConfig.SpecialEventTable.Clear();
			SystemConfig.SpecialEventKeys.Clear();
			JSONArray json = (JSONArray)JSONArray.Parse(request);
			IEnumerator<JSONValue> enumerator = json.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					JSONValue val = enumerator.Current;
					JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
					SystemStruct.SpecialEvent specialevent = default(SystemStruct.SpecialEvent);
					specialevent.ID = d[0].Str;
					specialevent.Type = d[1].Str;
					specialevent.Property = d[2].Str;
					specialevent.Resource = d[3].Str;
					specialevent.Character_Hint = d[4].Str;
					SystemConfig.SpecialEventTable.Add(specialevent.ID, specialevent);
					SystemConfig.SpecialEventKeys.Add(specialevent.ID);
					d = null;
					val = null;
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
			json = null;
		}
		InitSystemData.startStep = 11;
		InitSystemData.startDown = false;
		yield break;
	}

	/// <summary>
	/// Level step. It rebuilds PlayerLevelTable keyed by level string from four-column rows;
	/// parsing happens before the clear, so a parse failure leaves the old table in place.
	/// </summary>
	public IEnumerator startDownByStep11()
	{
		string request = string.Empty;
		if (this.needDownSystemData)
		{
			string postString = "act=list";
			string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/level", postString, false);
			string requestString = string.Empty;
			yield return base.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
			{
				requestString = value;
			}, httpString[1], true, null));
			Debua.TORVEFEN(requestString, null);
			request = HttpClass.WebReturnDelegateString(requestString, this, "startDownByStep" + InitSystemData.startStep.ToString());
			if (string.IsNullOrEmpty(request))
			{
				yield break;
			}
			UnityEngine.PlayerPrefs.SetString("startDownByStep" + InitSystemData.startStep.ToString(), request);
		}
		else
		{
			request = UnityEngine.PlayerPrefs.GetString("startDownByStep" + InitSystemData.startStep.ToString(), null);
		}
		JSONArray json = (JSONArray)JSONArray.Parse(request);
		SystemConfig.PlayerLevelTable.Clear();
		IEnumerator<JSONValue> enumerator = json.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				JSONValue val = enumerator.Current;
				JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
				SystemStruct.UserLevelProperty level = default(SystemStruct.UserLevelProperty);
				level.Level = d[0].Str;
				level.MaxEnergy = d[1].Str;
				level.MaxLeadership = d[2].Str;
				level.UpgradeNeedExp = d[3].Str;
				SystemConfig.PlayerLevelTable.Add(level.Level, level);
				d = null;
				val = null;
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		InitSystemData.startStep = 12;
		InitSystemData.startDown = false;
		yield break;
	}

	/// <summary>
	/// First of two calls to the monster endpoint, with act=ai. The object reply carries "ai" (AI
	/// id to string) and "event" (events grouped by AI id). Each table is cleared just before its
	/// own section is read.
	/// </summary>
	public IEnumerator startDownByStep12()
	{
		string request = string.Empty;
		if (this.needDownSystemData)
		{
			string postString = "act=ai";
			string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/monster", postString, false);
			string requestString = string.Empty;
			yield return base.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
			{
				requestString = value;
			}, httpString[1], true, null));
			Debua.TORVEFEN(requestString, null);
			request = HttpClass.WebReturnDelegateString(requestString, this, "startDownByStep" + InitSystemData.startStep.ToString());
			if (string.IsNullOrEmpty(request))
			{
				yield break;
			}
			UnityEngine.PlayerPrefs.SetString("startDownByStep" + InitSystemData.startStep.ToString(), request);
		}
		else
		{
			request = UnityEngine.PlayerPrefs.GetString("startDownByStep" + InitSystemData.startStep.ToString(), null);
		}
		JSONObject json = JSONObject.Parse(request);
		SystemConfig.MonsterAI.Clear();
		if (json.ContainsKey("ai") && json.GetArray("ai") != null)
		{
			IEnumerator<JSONValue> enumerator = json.GetArray("ai").GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					JSONValue val = enumerator.Current;
					JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
					SystemConfig.MonsterAI.Add(d[0].Str, d[1].Str);
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
		}
		SystemConfig.MonsterAIEvent.Clear();
		if (json.ContainsKey("event") && json.GetArray("event") != null)
		{
			IEnumerator<JSONValue> enumerator2 = json.GetArray("event").GetEnumerator();
			try
			{
				while (enumerator2.MoveNext())
				{
					JSONValue val = enumerator2.Current;
					JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
					SystemStruct.MonsterAIEvent aievent = default(SystemStruct.MonsterAIEvent);
					aievent.monster_ai_id = d[0].Str;
					aievent.skill_event_type = d[1].Str;
					aievent.event_param = d[2].Str;
					aievent.event_rate = d[3].Str;
					aievent.event_times = d[4].Str;
					aievent.event_param_adt = d[5].Str;
					List<SystemStruct.MonsterAIEvent> list = new List<SystemStruct.MonsterAIEvent>();
					list.Add(aievent);
					if (SystemConfig.MonsterAIEvent.ContainsKey(aievent.monster_ai_id))
					{
						((List<SystemStruct.MonsterAIEvent>)SystemConfig.MonsterAIEvent[aievent.monster_ai_id]).Add(aievent);
					}
					else
					{
						SystemConfig.MonsterAIEvent.Add(aievent.monster_ai_id, list);
					}
				}
			}
			finally
			{
				if (enumerator2 != null)
				{
					enumerator2.Dispose();
				}
			}
		}
		InitSystemData.startStep = 13;
		InitSystemData.startDown = false;
		yield break;
	}

	/// <summary>
	/// Second monster call, with act=skill. The flat array of (monster, skill) rows is grouped into
	/// MonsterSkill lists, keeping repeats.
	/// </summary>
	public IEnumerator startDownByStep13()
	{
		string request = string.Empty;
		if (this.needDownSystemData)
		{
			string postString = "act=skill";
			string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/monster", postString, false);
			string requestString = string.Empty;
			yield return base.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
			{
				requestString = value;
			}, httpString[1], true, null));
			Debua.TORVEFEN(requestString, null);
			request = HttpClass.WebReturnDelegateString(requestString, this, "startDownByStep" + InitSystemData.startStep.ToString());
			if (string.IsNullOrEmpty(request))
			{
				yield break;
			}
			UnityEngine.PlayerPrefs.SetString("startDownByStep" + InitSystemData.startStep.ToString(), request);
		}
		else
		{
			request = UnityEngine.PlayerPrefs.GetString("startDownByStep" + InitSystemData.startStep.ToString(), null);
		}
		JSONArray json = (JSONArray)JSONArray.Parse(request);
		SystemConfig.MonsterSkill.Clear();
		IEnumerator<JSONValue> enumerator = json.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				JSONValue val = enumerator.Current;
				JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
				List<string> list = new List<string>();
				list.Add(d[1].Str);
				if (SystemConfig.MonsterSkill.ContainsKey(d[0].Str))
				{
					((List<string>)SystemConfig.MonsterSkill[d[0].Str]).Add(d[1].Str);
				}
				else
				{
					SystemConfig.MonsterSkill.Add(d[0].Str, list);
				}
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		InitSystemData.startStep = 14;
		InitSystemData.startDown = false;
		yield break;
	}

	/// <summary>
	/// Weather step. It mirrors the event step: a "null" reply keeps the previous weather data, and
	/// otherwise the table and key list are rebuilt together.
	/// </summary>
	public IEnumerator startDownByStep14()
	{
		string request = string.Empty;
		if (this.needDownSystemData)
		{
			string postString = "act=list";
			string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/weather", postString, false);
			string requestString = string.Empty;
			yield return base.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
			{
				requestString = value;
			}, httpString[1], true, null));
			Debua.TORVEFEN(requestString, null);
			request = HttpClass.WebReturnDelegateString(requestString, this, "startDownByStep" + InitSystemData.startStep.ToString());
			if (string.IsNullOrEmpty(request))
			{
				yield break;
			}
			UnityEngine.PlayerPrefs.SetString("startDownByStep" + InitSystemData.startStep.ToString(), request);
		}
		else
		{
			request = UnityEngine.PlayerPrefs.GetString("startDownByStep" + InitSystemData.startStep.ToString(), null);
		}
		if (request != "null")
		{
			SystemConfig.WeatherTable.Clear();
			SystemConfig.WeatherKeys.Clear();
			JSONArray json = (JSONArray)JSONArray.Parse(request);
			IEnumerator<JSONValue> enumerator = json.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					JSONValue val = enumerator.Current;
					JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
					SystemStruct.Weather weather = default(SystemStruct.Weather);
					weather.weather_id = d[0].Str;
					weather.weather_effect_type = d[1].Str;
					weather.weather_param = d[2].Str;
					SystemConfig.WeatherTable.Add(weather.weather_id, weather);
					SystemConfig.WeatherKeys.Add(weather.weather_id);
					d = null;
					val = null;
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
			json = null;
		}
		InitSystemData.startStep = 15;
		InitSystemData.startDown = false;
		yield break;
	}

	/// <summary>
	/// Shop step. It rebuilds RechargeList in reply order; unlike JsonDataParseShop, repeated
	/// products are kept.
	/// </summary>
	public IEnumerator startDownByStep15()
	{
		string request = string.Empty;
		if (this.needDownSystemData)
		{
			string postString = "act=list";
			string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/shop", postString, false);
			string requestString = string.Empty;
			yield return base.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
			{
				requestString = value;
			}, httpString[1], true, null));
			Debua.TORVEFEN(requestString, null);
			request = HttpClass.WebReturnDelegateString(requestString, this, "startDownByStep" + InitSystemData.startStep.ToString());
			if (string.IsNullOrEmpty(request))
			{
				yield break;
			}
			if (request != "null")
			{
				UnityEngine.PlayerPrefs.SetString("startDownByStep" + InitSystemData.startStep.ToString(), request);
			}
		}
		else
		{
			request = UnityEngine.PlayerPrefs.GetString("startDownByStep" + InitSystemData.startStep.ToString(), null);
		}
		JSONArray json = (JSONArray)JSONArray.Parse(request);
		SystemConfig.RechargeList.Clear();
		IEnumerator<JSONValue> enumerator = json.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				JSONValue val = enumerator.Current;
				JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
				SystemStruct.Recharge recharge = default(SystemStruct.Recharge);
				recharge.product_id = d[0].Str;
				recharge.product_name = d[1].Str;
				recharge.product_desc = d[2].Str;
				recharge.item_id = d[3].Str;
				recharge.item_amount = d[4].Str;
				recharge.item_price = d[5].Str;
				recharge.amount_limit = d[6].Str;
				recharge.recommend_state = d[7].Str;
				recharge.icon = d[8].Str;
				SystemConfig.RechargeList.Add(recharge);
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		InitSystemData.startStep = 16;
		InitSystemData.startDown = false;
		yield break;
	}

	/// <summary>
	/// Config step. One object reply fills several settings: starter pets, price strings, numeric
	/// parameters, VIP levels, PvP tiers and unlock prices. The four list tables are cleared up
	/// front, while ChargesInfo and ConfigInfo are only overwritten when their section exists.
	/// </summary>
	public IEnumerator startDownByStep16()
	{
		string request = string.Empty;
		if (this.needDownSystemData)
		{
			string postString = "act=list";
			string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/config", postString, false);
			string requestString = string.Empty;
			yield return base.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
			{
				requestString = value;
			}, httpString[1], true, null));
			Debua.TORVEFEN(requestString, null);
			request = HttpClass.WebReturnDelegateString(requestString, this, "startDownByStep" + InitSystemData.startStep.ToString());
			if (string.IsNullOrEmpty(request))
			{
				yield break;
			}
			UnityEngine.PlayerPrefs.SetString("startDownByStep" + InitSystemData.startStep.ToString(), request);
		}
		else
		{
			request = UnityEngine.PlayerPrefs.GetString("startDownByStep" + InitSystemData.startStep.ToString(), null);
		}
		JSONObject json = JSONObject.Parse(request);
		SystemConfig.SelectCaptainList.Clear();
		SystemConfig.VipTable.Clear();
		SystemConfig.PvpTable.Clear();
		SystemConfig.UnlockPosPriceList.Clear();
		if (json.ContainsKey("init_pet") && json.GetArray("init_pet") != null)
		{
			IEnumerator<JSONValue> enumerator = json.GetArray("init_pet").GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					JSONValue val = enumerator.Current;
					// Starter pets arrive as objects here, and only captain, captain_level and
					// show_model are kept as a three-string array.
					JSONObject d = JSONObject.Parse(val.ToString());
					string[] captain = new string[]
					{
						d["captain"].Str,
						d["captain_level"].Str,
						d["show_model"].Str
					};
					SystemConfig.SelectCaptainList.Add(captain);
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
		}
		if (json.ContainsKey("goods_price") && json.GetArray("goods_price") != null)
		{
			JSONArray d = json.GetArray("goods_price");
			SystemConfig.ChargesInfo.BagExpansion = d[0].Str;
			SystemConfig.ChargesInfo.Energy = d[1].Str;
			SystemConfig.ChargesInfo.Qiandao = d[2].Str;
			SystemConfig.ChargesInfo.BlackShopRefresh = d[3].Str;
			SystemConfig.ChargesInfo.PveClearCD = d[4].Str;
			SystemConfig.ChargesInfo.PveBuyTimes = d[5].Str;
		}
		if (json.ContainsKey("params") && json.GetArray("params") != null)
		{
			JSONArray d = json.GetArray("params");
			// Same column use as JsonDataParseConfigparams: int.Parse on columns 0–4 and 10, the
			// channel id from column 9, then OpenUmeng.
			SystemConfig.ConfigInfo.init_coins = int.Parse(d[0].Str);
			SystemConfig.ConfigInfo.init_diamond = int.Parse(d[1].Str);
			SystemConfig.ConfigInfo.bag_space = int.Parse(d[2].Str);
			SystemConfig.ConfigInfo.buy_bag_space_onece_add = int.Parse(d[3].Str);
			SystemConfig.ConfigInfo.energy_auto_add_times = int.Parse(d[4].Str);
			SystemConfig.ConfigInfo.OpenWarshipLevel = int.Parse(d[10].Str);
			BasicConfig.UmengChannelId = d[9].Str;
			MusicController.Instance.OpenUmeng();
		}
		if (json.ContainsKey("vip") && json.GetArray("vip") != null)
		{
			IEnumerator<JSONValue> enumerator2 = json.GetArray("vip").GetEnumerator();
			try
			{
				while (enumerator2.MoveNext())
				{
					JSONValue val = enumerator2.Current;
					JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
					SystemStruct.VIP vIP = default(SystemStruct.VIP);
					vIP.buy_arena_times = d[0].Str;
					vIP.buy_coin_times = d[1].Str;
					Debua.TORVEFEN(vIP.buy_coin_times, null);
					vIP.buy_energy_times = d[2].Str;
					vIP.stage_raids_times = d[3].Str;
					vIP.stage_exp_get_addition = d[4].Str;
					vIP.stage_coin_get_addition = d[5].Str;
					vIP.black_market_level = d[6].Str;
					vIP.warship_number = d[7].Str;
					vIP.pet_level_up_exp_addition = d[8].Str;
					vIP.rmb_cost = d[9].Str;
					vIP.black_refresh_times = d[10].Str;
					vIP.vip_award_tools = d[11].Str;
					vIP.free_lottery_tickets = d[12].Str;
					// VipTable was cleared above, so the levels number 0, 1, 2 and so on in reply
					// order.
					vIP.VIPLevel = SystemConfig.VipTable.Count.ToString();
					SystemConfig.VipTable.Add(SystemConfig.VipTable.Count, vIP);
				}
			}
			finally
			{
				if (enumerator2 != null)
				{
					enumerator2.Dispose();
				}
			}
		}
		if (json.ContainsKey("pvp") && json.GetArray("pvp") != null)
		{
			IEnumerator<JSONValue> enumerator3 = json.GetArray("pvp").GetEnumerator();
			try
			{
				while (enumerator3.MoveNext())
				{
					JSONValue val = enumerator3.Current;
					JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
					SystemStruct.PvpLevel pvp = default(SystemStruct.PvpLevel);
					pvp.level = d[0].Str;
					pvp.name = d[1].Str;
					pvp.limit = d[2].Str;
					SystemConfig.PvpTable.Add(pvp);
				}
			}
			finally
			{
				if (enumerator3 != null)
				{
					enumerator3.Dispose();
				}
			}
		}
		if (json.ContainsKey("unlock") && json.GetArray("unlock") != null)
		{
			JSONArray d = json.GetArray("unlock");
			// All three prices are appended without removing repeats, unlike
			// JsonDataParseConfigunlock.
			SystemConfig.UnlockPosPriceList.Add(int.Parse(d[0].Str));
			SystemConfig.UnlockPosPriceList.Add(int.Parse(d[1].Str));
			SystemConfig.UnlockPosPriceList.Add(int.Parse(d[2].Str));
		}
		InitSystemData.startStep = 17;
		InitSystemData.startDown = false;
		yield break;
	}

	/// <summary>
	/// Warship step. It rebuilds WarshipList from the object's "list" array of 26-column rows.
	/// "list" is read without a presence check, so the reply must contain it.
	/// </summary>
	public IEnumerator startDownByStep17()
	{
		string request = string.Empty;
		if (this.needDownSystemData)
		{
			string postString = "act=list";
			string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/warship", postString, false);
			string requestString = string.Empty;
			yield return base.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
			{
				requestString = value;
			}, httpString[1], true, null));
			Debua.TORVEFEN(requestString, null);
			request = HttpClass.WebReturnDelegateString(requestString, this, "startDownByStep" + InitSystemData.startStep.ToString());
			if (string.IsNullOrEmpty(request))
			{
				yield break;
			}
			if (request != "null")
			{
				UnityEngine.PlayerPrefs.SetString("startDownByStep" + InitSystemData.startStep.ToString(), request);
			}
		}
		else
		{
			request = UnityEngine.PlayerPrefs.GetString("startDownByStep" + InitSystemData.startStep.ToString(), null);
		}
		JSONObject json = JSONObject.Parse(request);
		SystemConfig.WarshipList.Clear();
		IEnumerator<JSONValue> enumerator = json.GetArray("list").GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				JSONValue val = enumerator.Current;
				JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
				SystemStruct.Warship warship = default(SystemStruct.Warship);
				warship.warship_id = d[0].Str;
				warship.warship_name = d[1].Str;
				warship.warship_desc = d[2].Str;
				warship.warship_res = d[3].Str;
				warship.open_vip_level = d[4].Str;
				warship.state_1_id = d[5].Str;
				warship.state_1_unlock_item = d[6].Str;
				warship.state_1_unlock_amount = d[7].Str;
				warship.state_2_id = d[8].Str;
				warship.state_2_unlock_item = d[9].Str;
				warship.state_2_unlock_amount = d[10].Str;
				warship.part_1_type = d[11].Str;
				warship.part_1_unlock_item = d[12].Str;
				warship.part_1_unlock_amount = d[13].Str;
				warship.part_2_type = d[14].Str;
				warship.part_2_unlock_item = d[15].Str;
				warship.part_2_unlock_amount = d[16].Str;
				warship.part_3_type = d[17].Str;
				warship.part_3_unlock_item = d[18].Str;
				warship.part_3_unlock_amount = d[19].Str;
				warship.part_4_type = d[20].Str;
				warship.part_4_unlock_item = d[21].Str;
				warship.part_4_unlock_amount = d[22].Str;
				warship.part_5_type = d[23].Str;
				warship.part_5_unlock_item = d[24].Str;
				warship.part_5_unlock_amount = d[25].Str;
				SystemConfig.WarshipList.Add(warship);
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		InitSystemData.startStep = 18;
		InitSystemData.startDown = false;
		yield break;
	}

	/// <summary>
	/// Treasure step and last table step. It rebuilds BoxTable from "list", then sets startStep to
	/// -1 and builds the fight background table. Unlike InitSystemDataEnd, it does not clear
	/// IsInitSystemData.
	/// </summary>
	public IEnumerator startDownByStep18()
	{
		string request = string.Empty;
		if (this.needDownSystemData)
		{
			string postString = "act=list";
			string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/treasure", postString, false);
			string requestString = string.Empty;
			yield return base.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
			{
				requestString = value;
			}, httpString[1], true, null));
			Debua.TORVEFEN(requestString, null);
			request = HttpClass.WebReturnDelegateString(requestString, this, "startDownByStep" + InitSystemData.startStep.ToString());
			if (string.IsNullOrEmpty(request))
			{
				yield break;
			}
			if (request != "null")
			{
				UnityEngine.PlayerPrefs.SetString("startDownByStep" + InitSystemData.startStep.ToString(), request);
			}
		}
		else
		{
			request = UnityEngine.PlayerPrefs.GetString("startDownByStep" + InitSystemData.startStep.ToString(), null);
		}
		JSONObject json = JSONObject.Parse(request);
		SystemConfig.BoxTable.Clear();
		IEnumerator<JSONValue> enumerator = json.GetArray("list").GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				JSONValue val = enumerator.Current;
				JSONArray d = (JSONArray)JSONArray.Parse(val.ToString());
				SystemStruct.Box box = default(SystemStruct.Box);
				box.box_id = d[0].Str;
				box.key_id = d[1].Str;
				box.key_amount = d[2].Str;
				SystemConfig.BoxTable.Add(box.box_id, box);
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		InitSystemData.startStep = -1;
		InitSystemData.startDown = false;
		SystemConfig.InitFightBGTable();
		yield break;
	}

	/// <summary>
	/// Fetches the server list; there is no cache path, so it always needs the network. It rebuilds
	/// ServerList from objects with sid, name, host and state, builds the fight background table
	/// and marks loading done with startStep -1.
	/// </summary>
	public IEnumerator startDownByStep190()
	{
		string postString = "act=list";
		string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/serverlist", postString, false);
		string requestString = string.Empty;
		yield return base.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
		{
			requestString = value;
		}, httpString[1], true, null));
		Debua.TORVEFEN(requestString, null);
		string request = HttpClass.WebReturnDelegateString(requestString, this, "startDownByStep" + InitSystemData.startStep.ToString());
		if (string.IsNullOrEmpty(request))
		{
			yield break;
		}
		JSONObject json = JSONObject.Parse(request);
		SystemConfig.ServerList.Clear();
		IEnumerator<JSONValue> enumerator = json.GetArray("list").GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				JSONValue val = enumerator.Current;
				JSONObject ja = JSONObject.Parse(val.ToString());
				SystemStruct.ServerList sl = default(SystemStruct.ServerList);
				sl.Sid = ja["sid"].Str;
				sl.Name = ja["name"].Str;
				sl.Host = ja["host"].Str;
				sl.State = ja["state"].Str;
				SystemConfig.ServerList.Add(sl);
				ja = null;
				val = null;
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		SystemConfig.InitFightBGTable();
		InitSystemData.startStep = -1;
		InitSystemData.startDown = false;
		Debua.TORVEFEN("Down end", null);
		yield break;
	}
}
