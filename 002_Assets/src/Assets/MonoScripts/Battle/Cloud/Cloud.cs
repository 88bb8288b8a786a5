/*
 * Supplies the per-screen battle setup. initSubLevel must run at the start of each screen before
 * the monster list is built, because getMonsterInformations reads isLimitMonsterStation, which is
 * set there. Team fights (PVP, PVE, PVEVIDEO) bypass the stage tables: they get a default area, no
 * monster rows, no weather and no next screen, and their opponents come from Player2FightList.
 * Stage fights index StageArea by currentScreen and look monsters up by currentScreen as a string
 * key. Every position string goes through parseStation, and own pets get their station through
 * teamOrder.
 */
using System.Collections.Generic;

// 一场战斗的数据：我方队伍(PlayerConfig.FightList)、关卡的各个区域（屏）、每屏的怪物、事件、天气，
// 竞技场、天地会和天地会录像的对手队伍(PlayerConfig.Player2FightList)；currentScreen是现在打到第几屏（从0开始）
// 位置限制：区域的pet_pos_limit是按出手顺序的格子号，用","隔开；怪物的monster_pos_limit是一个格子号；""、"0"或"-1"为不限
// （表里的0是“没有”，和掉落的item_id一样）
public class Cloud
{
	public static Cloud instance;

	public int currentScreen;

	// 这一屏我方的宠物站在限定的格子上
	public bool isLimitPetStation;

	// 这一屏有怪物站在限定的格子上
	public bool isLimitMonsterStation;

	/// <summary>
	/// Holds one entry per comma-separated item of pet_pos_limit, with -1 meaning no limit; it is
	/// indexed by teamOrder minus one.
	/// </summary>
	private List<int> petStations = new List<int>();

	private Converter convert = new Converter();

	// 对手是玩家的队伍，没有关卡区域
	private bool isTeamFight
	{
		get
		{
			EFightMode mode = GameController.instance.FightMode;
			return mode == EFightMode.PVP || mode == EFightMode.PVE || mode == EFightMode.PVEVIDEO;
		}
	}

	// 每屏开始时：定下这一屏的位置限制
	public void initSubLevel()
	{
		SystemStruct.StageArea area = subLevelInformation();
		// Cleared each screen so that a screen without limits keeps no stations from the previous
		// one.
		petStations.Clear();
		isLimitPetStation = false;
		if (!string.IsNullOrEmpty(area.pet_pos_limit))
		{
			foreach (string station in area.pet_pos_limit.Split(','))
			{
				int grid = parseStation(station);
				petStations.Add(grid);
				// If every entry is "0" or "-1", the list is still filled but isLimitPetStation
				// stays false.
				if (grid != -1)
					isLimitPetStation = true;
			}
		}
		// 已经在场上的宠物换到这一屏的限定格子
		foreach (Pet pet in GameController.instance.gameManager.petManager.getPets())
		{
			// Pets already on the board take this screen's station; a teamOrder beyond the list
			// gets -1.
			pet.mAttribute.LimitStation = petStation(pet.mAttribute.teamOrder);
		}

		isLimitMonsterStation = false;
		foreach (SystemStruct.StageAreaMonsterAndDropItem monster in areaMonsters())
		{
			if (parseStation(monster.monster_pos_limit) != -1)
				isLimitMonsterStation = true;
		}
	}

	public bool isFirstScreen()
	{
		return currentScreen == 0;
	}

	public bool isBossLevel()
	{
		// Only the exact string "1" marks a boss area.
		return subLevelInformation().is_boss_area == "1";
	}

	public int GetAreaCount()
	{
		return SystemConfig.StageArea.Count;
	}

	public bool hasNextScreen()
	{
		// With three areas, screens 0 and 1 have a next screen and screen 2 does not; team fights
		// never do.
		return !isTeamFight && currentScreen + 1 < GetAreaCount();
	}

	// 这一屏的区域
	public SystemStruct.StageArea subLevelInformation()
	{
		if (isTeamFight)
			return new SystemStruct.StageArea();
		return SystemConfig.StageArea[currentScreen];
	}

	public List<PetInformation> getPetInformation()
	{
		List<PetInformation> infos = new List<PetInformation>();
		foreach (PlayerStruct.Fight fight in PlayerConfig.FightList)
		{
			PetInformation info = convert.convert2pet(fight);
			info.LimitStation = petStation(info.teamOrder);
			infos.Add(info);
		}
		return infos;
	}

	public List<PetInformation> getMonsterInformations()
	{
		List<PetInformation> infos = new List<PetInformation>();
		if (isTeamFight)
		{
			foreach (PlayerStruct.Fight fight in PlayerConfig.Player2FightList)
			{
				PetInformation info = convert.convert2MonsterInfoPVP(fight);
				// Opponent teams in team fights stand anywhere; no station limit applies.
				info.LimitStation = -1;
				infos.Add(info);
			}
			return infos;
		}
		// 第一屏和重新站位的屏，没有限定的怪物随机站到空格子上；其他屏由GameManager找空格子
		bool standHere = isFirstScreen() || subLevelInformation().is_init == "1";
		foreach (SystemStruct.StageAreaMonsterAndDropItem monster in areaMonsters())
		{
			PetInformation info = convert.getMonsterInfo(monster.monster_id);
			info.monsterDrop = convert.convert2MonsterDrop(monster);
			info.LimitStation = parseStation(monster.monster_pos_limit);
			// If any monster on this screen has a limit, no monster gets a random station.
			if (standHere && !isLimitMonsterStation)
			{
				Grid grid = GameController.instance.gameManager.gridManager.randomGetEmptyGrid();
				// flagPet marks the chosen grid before the next monster's pick.
				grid.mAttribute.flagPet = true;
				info.initStation = grid.gridNum;
			}
			infos.Add(info);
		}
		return infos;
	}

	// 这一屏的特殊事件：special_events是事件ID，用","隔开；special_event_pos_limit里是[事件ID, 格子号]
	public List<EventAttribute> getEventInformation()
	{
		List<EventAttribute> events = new List<EventAttribute>();
		SystemStruct.StageArea area = subLevelInformation();
		if (string.IsNullOrEmpty(area.special_events))
			return events;
		foreach (string id in area.special_events.Split(','))
		{
			// Event ids missing from SpecialEventTable are skipped silently.
			if (!SystemConfig.SpecialEventTable.ContainsKey(id))
				continue;
			EventAttribute e = convert.convert2EventAttribute((SystemStruct.SpecialEvent)SystemConfig.SpecialEventTable[id]);
			e.LimitStation = -1;
			if (area.special_event_pos_limit != null)
			{
				foreach (string[] limit in area.special_event_pos_limit)
				{
					// When the same id is listed more than once, the last matching pair sets the
					// station.
					if (limit[0] == id)
						e.LimitStation = parseStation(limit[1]);
				}
			}
			events.Add(e);
		}
		return events;
	}

	// 关卡的天气：关卡天气列表里的第一个
	public WeatherAttribute getWeatherInformation()
	{
		if (isTeamFight)
			return null;
		// The first id in StageWeatherList that exists in WeatherTable wins; later ids are
		// ignored.
		foreach (string id in SystemConfig.StageWeatherList)
		{
			if (SystemConfig.WeatherTable.ContainsKey(id))
				return convert.convert2WeatherAtt((SystemStruct.Weather)SystemConfig.WeatherTable[id]);
		}
		return null;
	}

	private List<SystemStruct.StageAreaMonsterAndDropItem> areaMonsters()
	{
		string key = currentScreen.ToString();
		// A screen with no monster row gives an empty list rather than failing.
		if (isTeamFight || !SystemConfig.StageMonsterAndDropItem.ContainsKey(key))
			return new List<SystemStruct.StageAreaMonsterAndDropItem>();
		return (List<SystemStruct.StageAreaMonsterAndDropItem>)SystemConfig.StageMonsterAndDropItem[key];
	}

	// 出手顺序为teamOrder的宠物这一屏限定的格子，不限为-1
	private int petStation(int teamOrder)
	{
		// teamOrder is 1-based. With pet_pos_limit "5,0,7", petStations is [5,-1,7]: teamOrder 3
		// gives 7, teamOrder 2 gives -1 and teamOrder 4 gives -1.
		if (teamOrder < 1 || teamOrder > petStations.Count)
			return -1;
		return petStations[teamOrder - 1];
	}

	private int parseStation(string station)
	{
		int grid;
		// "12" gives 12, while "0", "-1", "", null or any non-number give -1.
		if (int.TryParse(station, out grid) && grid > 0)
			return grid;
		return -1;
	}

	// 录像、天地会的数据：把读进Player2FightList的队伍当作我方出战的队伍
	protected void usePlayer2AsFightList()
	{
		// Replaces the contents of FightList with the entries of Player2FightList; the two lists
		// remain separate objects.
		PlayerConfig.FightList.Clear();
		PlayerConfig.FightList.AddRange(PlayerConfig.Player2FightList);
	}
}
