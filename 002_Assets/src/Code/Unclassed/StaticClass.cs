/*
 * Gives battle code one static entry point that forwards to the AI, pathfinding, battle value,
 * skill and buff systems. Pets are turned into battle input through the shared Converter before
 * BattleValue is asked for combo counts or normal attack results. Move choices are reduced to a
 * StructAI holding a unit index and a target grid. Buffs are added or advanced through each pet's
 * buff state, and the removals waiting in roundDel_ID are released and cleared after each change.
 */
using System.Collections.Generic;

using Boomlagoon.JSON;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class Adapter:ApplicationBase
{
	/// <summary>
	/// One converter is shared by every static method; it has no fields, so sharing it carries no
	/// state between calls.
	/// </summary>
	static Converter convert = new Converter();

    public static void pathFinding() {
        // Nothing is recomputed once the game is over. Each pet gets CanStayIndex from its current
        // grid, and BossMoveHint is derived from that; the loop stops at the first null entry
        // rather than skipping it.
        if (GameController.instance.GameState == EGameState.GameOver) {
            return;
        }
        List<Pet> pets = GetPetManager().getAll();
        foreach (Pet pet in pets) {
            if (pet == null) break;
            pet.CanStayIndex = analysis.possibleGridsCanMove(pet, pet.grid.gridNum);
            pet.BossMoveHint = analysis.gridsShowMove(pet, pet.CanStayIndex);
        }
    }

	public static StructAI monsterAI(){
		StructAI ai;
        ai = new StructAI();
        List<int> aiInformation = new List<int>();		

		// Tutorial action type 1 uses the scripted tutorial move; every other case asks NextAI.
		if(Tutorial.instance.actionType == 1)
        aiInformation = new TutorialAI ().monsterAI();
		else
		aiInformation = new NextAI().ai();
		
		// When no move comes back, the first monster is told to move to its own current grid, so
		// the turn still gets a result.
		if(aiInformation.Count==0){
			Debug.LogError("get none aiinfo ");
			aiInformation.Add(0);
			aiInformation.Add(GetPetManager().getMonsters()[0].grid.gridNum);
		}
		
		// Element 0 is the index of the unit to move and element 1 is the target grid number.
		ai.monsterIndex = aiInformation[0];
		
		ai.toIndex = aiInformation[1];

		return ai;
	}
	
	public static StructAI petAI(){
		StructAI ai;
        ai = new StructAI();
		
		List<int> aiInformation = new NextAI().ai();
		
		// Same fallback as monsterAI, using the first of the player's pets.
		if(aiInformation.Count==0){
			Debug.LogError("get none aiinfo ");
			aiInformation.Add(0);
			aiInformation.Add(GetPetManager().getPets()[0].grid.gridNum);
		}
		
		ai.monsterIndex = aiInformation[0];
		
		ai.toIndex = aiInformation[1];

		return ai;
	}
    
    public static List<SystemStruct.SkillProperty> monsterSkillAI(Pet monster)
    {
        List<SystemStruct.SkillProperty> skilllist = new List<SystemStruct.SkillProperty>();
        // In PvP, monsters pick no skills here. In PvE, a monster uses its single skill when its
        // cooldown is 0 and FlagBuffClosure is not set. Any other mode takes skill ids from
        // MasterAIClass.
        if (GameController.instance.FightMode == EFightMode.PVP)
        {
            return skilllist;
        }
        else if (GameController.instance.FightMode == EFightMode.PVE)
        {
            if (monster.mAttribute.SkillCD == 0 && !monster.mAttribute.FlagBuffClosure)
            {
                // Using the skill restarts its cooldown from the table's skill_cd value.
                monster.mAttribute.SkillCD = int.Parse(monster.mAttribute.staticAttribute.skill_cd);
                skilllist.Add(monster.mAttribute.petSkill);
            }
            return skilllist;
        }
        List<string> idList = new List<string>();
        idList=MasterAIClass.SetCurrentMasterSkillAI(monster);
        foreach (string item in idList)
        {
            SystemStruct.SkillProperty tem = HashCenter.skill(item);
            Debug.Log(tem.skill_id + " " + tem.skill_desc + "  " + tem.skill_name);
            skilllist.Add(tem);
        }
        return skilllist;
    }
    /// <summary>
    /// 宠物AI策略 判断宠物的当前状态 是否可以释放技能 返回技能AI信息
    /// </summary>
    public static List<SystemStruct.SkillProperty> petSkillAi()
    {
        List<SystemStruct.SkillProperty> skilllist = new List<SystemStruct.SkillProperty>();
        List<Pet> petList = GetPetManager().getPets();
        foreach (Pet item in petList)
        {
            // Unlike monsterSkillAI, this only reports ready skills and leaves SkillCD unchanged.
            if (item.mAttribute.SkillCD == 0 && !item.mAttribute.FlagBuffClosure)
            {
                skilllist.Add(item.mAttribute.petSkill);
            }
        }
        return skilllist;
    }
	
	/// <summary>
	/// 攻击
	/// </summary>
	
	public static int GetCombo(List<Pet> attackers)
    {
        List<BattleValue.InputAtkValue> i_Pet = new List<BattleValue.InputAtkValue>();
		
        foreach(Pet item in attackers)
        {
			i_Pet.Add(convert.convert2InputAtkValue(item));
		}
      return  BattleValue.GetInstance().GetComboCount(i_Pet,false);
    }

    public static BattleValue.ReturnValue GetNormalATK(Pet beAttacker, List<Pet> attackers)
    {
        List<BattleValue.InputAtkValue> i_Pet = new List<BattleValue.InputAtkValue>();

        foreach (Pet item in attackers)
        {
            i_Pet.Add(convert.convert2InputAtkValue(item));
        }

        // The defender and every attacker are converted the same way before the normal attack is
        // computed.
        return BattleValue.GetInstance().GetNormalATK(convert.convert2InputAtkValue(beAttacker), i_Pet);
    }
	
    public static float GetBasisValue(int level, float a, float b, float c) 
    {
        return (BattleValue.GetInstance()).GetPetValue(level, a, b, c);
    }
	
    public static string GetBasisValue(int level, string a, string b, string c) 
    {
        // Parsing with the invariant culture keeps a value such as "1.5" readable on devices whose
        // locale uses a comma as decimal separator.
        return GetBasisValue(level, float.Parse(a, System.Globalization.CultureInfo.InvariantCulture), float.Parse(b, System.Globalization.CultureInfo.InvariantCulture), float.Parse(c, System.Globalization.CultureInfo.InvariantCulture)).ToString();
    }
	
	/// <summary>
	/// 技能
	/// </summary>
	public static SkillTarget SkillTarget(Pet pet,SystemStruct.SkillProperty skill){
		SkillTarget _c;
		_c = new SkillValue().MapCalculate(pet,skill);
		return _c;
	}
	
    public static SkillBack SkillCalculate(Pet beSkiller,Pet skiller,SystemStruct.SkillProperty skill)
    {
		SkillBack _c;
		// The skiller's main property is parsed from its static table and passed along with both
		// pets.
		_c = new SkillValue().SkillCalculate(beSkiller,skill,int.Parse(skiller.mAttribute.staticAttribute.main_property),skiller);

		return _c;
	}

    public static List<BaseBuff> BuffsWillTrigger(Pet pet,EStateTriggerType buffEvent,int combo)
    {
		List<BuffResult> buffresult = new List<BuffResult>();
		List<BaseBuff> list = new List<BaseBuff>();
		// RoundADD gives the buff results that fire for this event and combo count. Each result
		// becomes a new BaseBuff on an object created from the stateCarrier resource for its type.
		buffresult = pet.mAttribute.buff.RoundADD((int)buffEvent,combo);
		foreach(BuffResult bf in buffresult){
			
			GameObject go = ResourceCenter.create("BuffImplication","stateCarrier"+bf.type);
			BaseBuff bb_BuffImplication = go.AddComponent<BaseBuff>();
            bb_BuffImplication.targetPet = pet;
			bb_BuffImplication.effect = bf;	
			list.Add(bb_BuffImplication);
		}
		// Buffs queued for removal are released afterwards, and the list is cleared so they are
		// not released again next time.
		foreach(int id in pet.mAttribute.buff.roundDel_ID){
			pet.releaseBuff(id);
		}
		pet.mAttribute.buff.roundDel_ID.Clear();
		
		return list;
	}
	
	public static void AddBuff(AbstractPet pet,int buffID){
		MachineBuff result = new MachineBuff();
		
		SystemStruct.StateProperty state = HashCenter.state(buffID.ToString());
		
		StructBuff sb = BuffFunction.convert2Buff(state);
		
		BuffInformation bi = pet.mAttribute.buff.stateInfo;
		bi.target = pet;
		
		// The table duration is used as given. When isPetControl is false, any duration other than
		// "0" and "-1" gets one extra round, so "3" becomes 4.
		result.duration = int.Parse(state.state_duration);

        if (!GameController.instance.isPetControl && state.state_duration != "0" && state.state_duration != "-1")
        {
            result.duration = int.Parse(state.state_duration) + 1;
        }
		
		result.cycle = int.Parse(state.time_gap);
		result.buffStruct = sb;
		
		result.setBuffInformation(bi);
		
		// The pet's main and secondary properties are passed to AddBuff as a two-element array.
		int[] property = new int[2];
		
		property[0] = int.Parse(pet.mAttribute.staticAttribute.main_property);
		
		property[1] = int.Parse(pet.mAttribute.staticAttribute.secondary_property);
		
		pet.mAttribute.buff.AddBuff(result,property);

        // Removals queued while adding are released and cleared the same way as after RoundADD.
        foreach (int id in pet.mAttribute.buff.roundDel_ID)
        {
            pet.releaseBuff(id);
        }
        pet.mAttribute.buff.roundDel_ID.Clear();
	}

    public static SystemStruct.Damage showDamage(Pet attacker, Pet beAttacker, int damageValue, string attackerProperty, bool isPropertyRestraint, bool isBeRestrainted, bool isCrit)
    {
        SystemStruct.Damage damage = new SystemStruct.Damage();
        damage.attackerProperty = int.Parse(attackerProperty);
        damage.damageValue = damageValue;
        damage.isCrit = isCrit;
        // A damage value of 0 is shown as a miss.
        damage.isMiss = damageValue == 0 ? true : false;
        damage.isSelfSurmount = isBeRestrainted;
        damage.isSurmount = isPropertyRestraint;
        // The number is placed at the defender's local position, converted to NGUI coordinates.
        damage.pos = Physics3D.worldToNGUI(beAttacker.transform.localPosition);
        return damage;
    }

    /// <summary>
    /// 有效技能目标格子映射
    /// </summary>
    public static List<int> ValidSkillMap(SkillInformation skillInfo)
    {
        bool isFullScreenSkill = analysis.isFullScreenSkill(skillInfo.skiller, skillInfo.skillTarget);
        bool temp = false;
        List<int> mapIndex = new List<int>();
        // A target with no cell list yields an empty result.
        if (skillInfo.skillTarget.mapIndex == null)
            return mapIndex;
        foreach (int index in skillInfo.skillTarget.mapIndex)
        {
            Grid grid = GetGrid(index);
            if (grid == null)
                continue;
            // Skills that target the battlefield accept every cell that exists.
            if (skillInfo.skillTarget.target == ESkillTarget.BattleField)
            {
                temp = true;
            }
            else
            {
                // Otherwise a non-full-screen skill accepts the cell, while a full-screen one asks
                // analysis whether the cell is a valid target.
                if (!isFullScreenSkill)
                    temp = true;
                else if (analysis.isGridSkillTarget(skillInfo.skiller, skillInfo.skillTarget.target, grid))
                    temp = true;
                else
                    temp = false;
                #region  对具有雾属性的宠物 只有自身才对自身有效
                // Fog then overrides that choice. A fogged cell without a pet is dropped, and a
                // fogged pet that is around fog or invisible counts only when it is the skiller
                // itself, compared by its attribute object.
                if (grid.mAttribute.flagFog)
                {
                    if (grid.pet)
                    {
                        if (grid.pet.isAroundFog || grid.pet.mAttribute.isStateInvisible)
                        {
                            if ((grid.pet.mAttribute != skillInfo.skiller.mAttribute))
                                temp = false;
                            else
                                temp = true;
                        }
                    }
                    else
                        temp = false;
                }
                #endregion
            }
            if (temp)
            {
                mapIndex.Add(index);
            }
        }
        return mapIndex;
    }
}
