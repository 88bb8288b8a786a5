/*
 * Turns server records and table entries into the game's own data objects: pet and monster info,
 * drops, events, weather and battle input. It also holds the grid arithmetic used to place and
 * mirror units on a board four cells wide. convert2MonsterInfoPVP builds on convert2pet and then
 * mirrors the result, so an opponent's pets become monsters facing the other way.
 * convert2InputAtkValue packs a live Pet, including its additional properties, into the input that
 * battle calculations take.
 */
using System.Collections.Generic;

public class Converter {

	/// <summary>
	/// Monster info carries only the looked-up monster table and type 2; level, order and station
	/// stay at their defaults.
	/// </summary>
	public PetInformation getMonsterInfo(string monsterID){
		PetInformation p = new PetInformation();
		p.PetType = 2;
		p.staticAttribute.monsterTable = HashCenter.monster(monsterID);
		return p;
	}
	
	public PetInformation convert2MonsterInfoPVP(PlayerStruct.Fight fight)
    {
		// Starts from the normal pet conversion, then turns the opponent's pet into a monster:
		// type 2, both movement direction sets mirrored, and its station recomputed with the
		// monster layout in place of petStation.
		PetInformation p = convert2pet(fight);
		p.PetType = 2;			
		p.staticAttribute.petTable.move_direction = mirrorDirection(p.staticAttribute.petTable.move_direction);
		p.staticAttribute.petTable.speed_move_direction = mirrorDirection(p.staticAttribute.petTable.speed_move_direction);
		p.initStation = monsterStation(p.teamOrder);
		return p;
	}
	
	
	public PetInformation convert2pet(PlayerStruct.Fight fight){
		PetInformation p = new PetInformation();

		// These fight fields arrive as strings and go through int.Parse, so a missing or
		// non-numeric value throws here.
		p.Level = int.Parse(fight.petLevel);
		p.PetType = 1;
		p.refitParts = fight.refitParts;
        p.isLeader = fight.isLeader > 0 ? true : false;
        p.staticAttribute.petTable = HashCenter.pet(fight.petID);
		p.teamOrder=int.Parse(fight.atkOrder);

        p.ATK_add = fight.atkAdd;
        p.HP_add = fight.hpAdd;
        p.AutoPetId = int.Parse(fight.autoPetID);
		p.initStation = petStation(p.teamOrder);
		return p;
	}

    public DropInformation convert2MonsterDrop(SystemStruct.StageAreaMonsterAndDropItem drop)
    {
        DropInformation di = new DropInformation();
        di.monsterID = drop.monster_id;
        di.itemID = drop.item_id;
        di.dropCount = drop.item_amount;
        return di;
    }
	public EventAttribute convert2EventAttribute(SystemStruct.SpecialEvent e)
    {
        EventAttribute ea = new EventAttribute();
		
		ea.ID = int.Parse(e.ID);
		ea.type = int.Parse(e.Type);
		ea.param = int.Parse(e.Property);
		ea.resource = e.Resource;
		ea.character_hint = e.Character_Hint;
		return ea;
	}
	public WeatherAttribute convert2WeatherAtt(SystemStruct.Weather w)
    {
        WeatherAttribute wa = new WeatherAttribute();
	
		wa.ID = int.Parse(w.weather_id);
		wa.type = int.Parse(w.weather_effect_type);
		wa.param = int.Parse(w.weather_param);
		return wa;
	}
	
	public BattleValue.InputAtkValue convert2InputAtkValue(Pet pet){
		BattleValue.InputAtkValue bv = new BattleValue.InputAtkValue();
		
		bv.i_Atk = pet.mAttribute.ATK;
		bv.i_Def = pet.mAttribute.Defense;
		bv.f_Cri = pet.mAttribute.CritProbability;
		bv.i_AtkTimes = int.Parse(pet.mAttribute.staticAttribute.attack_times);
		bv.f_Miss = pet.mAttribute.Miss;
		// Leaves the HP ratio at its default when MaxHP is zero instead of dividing by it.
		if(pet.mAttribute.MaxHP!=0)
			bv.f_HP_P = (float)(pet.mAttribute.HP/pet.mAttribute.MaxHP);
		bv.f_PA = int.Parse(pet.mAttribute.staticAttribute.main_property);
		bv.f_NA = int.Parse(pet.mAttribute.staticAttribute.secondary_property);
		bv.i_Level = pet.mAttribute.Level;

		bv.list_State = new List<BattleValue.StateAttribute>();
		bv.avoid = pet.mAttribute.buff.stateInfo.noDmg;
		foreach(SystemStruct.PropertyAddition p in pet.mAttribute.additionalProperty)
        {
			bv.list_State.Add(convert2AdditionalProperty(p));
		}		
		bv.pet = pet;
		return bv;
	}
	
	private BattleValue.StateAttribute convert2AdditionalProperty(SystemStruct.PropertyAddition p){
		return new BattleValue.StateAttribute{id = int.Parse(p.param_1),value=int.Parse(p.param_value_1),type = int.Parse(p.additional_type)};
	}
	
	/// <summary>
	/// Flips a cell left to right on a board four cells wide: 5 is row 1, column 1, which becomes
	/// column 2, giving 6.
	/// </summary>
	public int mirrorGrid(int gridnum)
    {
		int col = gridnum%4;
		int row = gridnum/4;
		col = 3-col;
		int mirrorGrid = row*4 + col;
		return mirrorGrid;
	}
	
	public int mirrorDirection(int directions){
		int result = 0;
		DirectionClass dc = new DirectionClass();
		List<int> dirslis = dc.directions(directions);
		// Each direction index is reflected with (8 - dir) % 8, so 2 becomes 6 while 0 and 4 map
		// to themselves; the converted values are summed back into one combined value.
		foreach(int dir in dirslis){
			int mirrorDir = (8-dir)%8;
			result += (int)dc.intToDirection(mirrorDir);
		}
		return result;
	}
	
	public string mirrorDirection(string dir){
		return mirrorDirection(int.Parse(dir)).ToString();
	}
	
	/// <summary>
	/// Maps a 1-based team order to a cell index, with rows counted from the last one: order 1
	/// gives col 0, row 3, cell 3; order 6 gives col 1, row 2, cell 6.
	/// </summary>
	private int petStation(int standNum){
		int col = (standNum-1)%4;
		int row = 4 - (standNum-1)/4 - 1;
		int newStandNum = col*4+row;
		return newStandNum;
	}
	
	/// <summary>
	/// Same mapping as petStation, but the rows are not reversed: order 1 gives cell 0, and order 2
	/// gives col 1, row 0, cell 4.
	/// </summary>
	private int monsterStation(int standNum){
		int col = (standNum-1)%4;
		int row = (standNum-1)/4;
		int newStandNum = col*4+row;
		return newStandNum;
	}
}
