/*
 * Computes normal-attack damage for one defender against a list of attackers. GetNormalATK starts
 * each side from neutral Add_StateValue modifiers, folds that side's state list into them through
 * GetAllStateValue and GetStateValue, then condenses them into DefInfo and AtkInfo. Each
 * attacker's damage is scaled by crit, the attribute table in AttributeMul and a combo multiplier
 * from GetComboCount. It is then reduced by miss, a defence threshold and damage-taken factors.
 * Results come back per attacker plus totals in ReturnValue, through a lazily created shared
 * instance, and GetComboCount also writes Recorder.instance.maxCombo as a side effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleValue
{
    /// <summary>
    /// Created on the first GetInstance call and reused afterwards.
    /// </summary>
    private static BattleValue instance;
    /// <summary>
    /// Share of an attacker's attack used for the secondary hit when its f_NA is nonzero; 1000
    /// attack gives a secondary of 250.
    /// </summary>
    private const float atkMultply_2 = 0.25f;
    /// <summary>
    /// Each combo step beyond the first adds this much to a multiplier, so a combo count of 5 gives
    /// 1 + 4 × 0.12 = 1.48.
    /// </summary>
    private const float comboValue = 0.12f;
    /// <summary>
    /// Values mirror the id cases in GetAllStateValue; Mu is 22 and Shui 23 although Shui is
    /// declared first.
    /// </summary>
    private enum StateType
    {
        Atk = 1,
        Atk_P = 2,
        AtkTime = 3,
        HP = 4,
        HP_P = 5,
        Def = 6,
        Cri = 7,
        Miss = 8,
        Life_Steal = 9,
        Skill_CD = 10,
        Indemnify = 11,
        Def_P = 12,
        Disregard_Def = 13,
        HP_Add_Atk_V_1 = 14,
        HP_Add_Atk_V_2 = 15,
        HP_Add_Atk_P_1 = 16,
        HP_Add_Atk_P_2 = 17,
        Enemy_HP_Add_Atk_1 = 18,
        Enemy_HP_Add_Atk_2 = 19,
        Cri_Dmg_P = 20,
        Huo_Indemnify = 21,
        Shui_Indemnify = 23,
        Mu_Indemnify = 22,
        Super_Indemnify = 24,
    }
    /// <summary>
    /// Result of GetNormalATK: one OutAtkValue per attacker in input order, the per-attacker combo
    /// rates, the summed damage of all attackers in multply (a total, not a multiplier) and the
    /// summed hit count.
    /// </summary>
    public struct ReturnValue
    {
        public List<BattleValue.OutAtkValue> AtkList;
        public int multply;
        public List<float> comboTimes;

        public int hitTimes;
    }

    /// <summary>
    /// Per-attacker result: i_AtkEnemy_1 and i_AtkEnemy_2 are the main and secondary damage of one
    /// hit after all reductions, i_Atk holds main plus secondary scaled by each combo rate, and
    /// heal comes from life steal over all hits.
    /// </summary>
    public struct OutAtkValue
    {
        public List<int> i_Atk;
        public int i_AtkEnemy_1;
        public int i_AtkEnemy_2;
        public float f_multply_1;
        public float f_multply_2;
        public bool isCri;
        public int heal;
        public int hitTimes;
    }

    /// <summary>
    /// Accumulated modifiers for one side. Flat fields start at 0 and are summed; factor fields
    /// (Atk_P, HP_P, Life_Steal, Indemnify, Def_P and the four elemental Indemnify fields) start at
    /// 1 and are multiplied, which is why every caller builds it with ones in those places.
    /// </summary>
    public struct Add_StateValue
    {
        public int Atk;
        public float Atk_P;
        public int AtkTime;
        public int HP;
        public float HP_P;
        public int Def;
        public float Cri;
        public float Miss;
        public float Life_Steal;
        public int Skill_CD;
        public float Indemnify;
        public float Def_P;
        public int Disregard_Def;
        public int HP_Add_Atk_V_1;
        public int HP_Add_Atk_V_2;
        public float HP_Add_Atk_P_1;
        public float HP_Add_Atk_P_2;
        public int Enemy_HP_Add_Atk_1;
        public int Enemy_HP_Add_Atk_2;
        public int Cri_Dmg_P;
        public float Huo_Indemnify;
        public float Shui_Indemnify;
        public float Mu_Indemnify;
        public float Super_Indemnify;
        public Add_StateValue(int atk, float atk_p, int atktime, int hp, float hp_p, int def, float cri, float miss, float life_steal, int skill_cd, float indemnify, float def_p, int disregard_def, int hp_add_atk_v_1, int hp_add_atk_v_2, float hp_add_atk_p_1, float hp_add_atk_p_2, int enemy_hp_add_atk_1, int enemy_hp_add_atk_2, int cri_Dmg_P, float huo_Indemnify, float shui_Indemnify, float mu_Indemnify, float super_Indemnify)
        {
            this.Atk = atk;
            this.Atk_P = atk_p;
            this.AtkTime = atktime;
            this.HP = hp;
            this.HP_P = hp_p;
            this.Def = def;
            this.Cri = cri;
            this.Miss = miss;
            this.Life_Steal = life_steal;
            this.Skill_CD = skill_cd;
            this.Indemnify = indemnify;
            this.Def_P = def_p;
            this.Disregard_Def = disregard_def;
            this.HP_Add_Atk_V_1 = hp_add_atk_v_1;
            this.HP_Add_Atk_V_2 = hp_add_atk_v_2;
            this.HP_Add_Atk_P_1 = hp_add_atk_p_1;
            this.HP_Add_Atk_P_2 = hp_add_atk_p_2;
            this.Enemy_HP_Add_Atk_1 = enemy_hp_add_atk_1;
            this.Enemy_HP_Add_Atk_2 = enemy_hp_add_atk_2;
            this.Cri_Dmg_P = cri_Dmg_P;
            this.Huo_Indemnify = huo_Indemnify;
            this.Shui_Indemnify = shui_Indemnify;
            this.Mu_Indemnify = mu_Indemnify;
            this.Super_Indemnify = super_Indemnify;
        }
    }

    /// <summary>
    /// Raw stats of one combatant. f_PA and f_NA are attribute codes matched against 1, 2, 4 and 8
    /// by AttributeMul, and an f_NA of 0 means no secondary hit. f_HP_P is read as a fraction used
    /// to blend the HP-dependent bonuses.
    /// </summary>
    public struct InputAtkValue
    {
        public int i_Atk;
        public int i_Def;
        public float f_Cri;
        public int i_AtkTimes;
        public float f_Miss;
        public float f_HP_P;
        public int f_PA;
        public int f_NA;
        public int i_Level;
        public List<StateAttribute> list_State;

        public float[] avoid;
        public Pet pet;
    }

    /// <summary>
    /// One state entry: id selects the field in GetAllStateValue, and type decides in GetStateValue
    /// whether value is flat (type 1) or scaled by level.
    /// </summary>
    public struct StateAttribute
    {
        public int type;
        public int id;
        public float value;
    }
    /// <summary>
    /// Defender values after states: total miss chance, defence after the Def_P factor, and the
    /// general damage-taken factor.
    /// </summary>
    public struct DefInfo
    {
        public float f_Miss;
        public int i_Def;
        public float f_Indemnify;
    }
    /// <summary>
    /// Attacker values after states; f_CriRate is extra crit damage in thousandths and f_Life_Steal
    /// is a factor that starts at 1.
    /// </summary>
    public struct AtkInfo
    {
        public int i_atk;

        public float f_Cri;

        public int i_atkTimes;

        public int i_Disregard_Def;

        public float f_Life_Steal;

        public float f_CriRate;
    }

    /// <summary>
    /// Lazily creates the shared instance on first use; later calls return the same object.
    /// </summary>
    public static BattleValue GetInstance()
    {
        if (instance == null)
        {
            instance = new BattleValue();
        }
        return instance;
    }

    /// <summary>
    /// Evaluates the quadratic a·x² + b·x + c; with x = 10, a = 0.5, b = 2 and c = 3 it returns 50
    /// + 20 + 3 = 73.
    /// </summary>
    public float GetPetValue(int x, float a, float b, float c)
    {
        return ((a * Mathf.Pow(x, 2)) + (b * x)) + c;
    }

    /// <summary>
    /// Builds damage for every attacker in atkerList against def. An empty list yields empty lists
    /// and zero totals, and a single attacker always gets a combo multiplier of 1.
    /// </summary>
    public ReturnValue GetNormalATK(InputAtkValue def, List<InputAtkValue> atkerList)
    {
        // Zero for a single attacker, otherwise the sum of attack times plus pet extra attacks
        // over all attackers.
        int comboCount = this.GetComboCount(atkerList, false);
        // Two attackers with one attack each and no pet extras give a count of 2 and a multiplier
        // of 1.12; with one attacker the count is ignored and the multiplier stays 1.
        float comboMultiply = (atkerList.Count > 1) ? ((float)System.Math.Round((double)(1f + ((comboCount - 1) * comboValue)), 2)) : 1f;
        ReturnValue value = new ReturnValue();
        value.AtkList = new List<OutAtkValue>();
        value.comboTimes = new List<float>();
        int totalDamage = 0;
        // Neutral starting values, zeros for summed fields and ones for factor fields, so a
        // defender without states takes damage unchanged.
        Add_StateValue defState = new Add_StateValue(0, 1f, 0, 0, 1f, 0, 0f, 0f, 1f, 0, 1f, 1f, 0, 0, 0, 0f, 0f, 0, 0, 0, 1f, 1f, 1f, 1f);
        this.GetAllStateValue(def.list_State, def.i_Level, ref defState);
        DefInfo defInfo = this.GetDefInfo(def, defState);
        float comboRate = 1f;
        // These rates only feed the per-attacker i_Atk values and ReturnValue.comboTimes; the
        // damage actually dealt uses comboMultiply.
        List<float> comboRates = new List<float>();
        for (int i = 0; i < atkerList.Count; i++)
        {
            int partCombo;
            List<InputAtkValue> range = new List<InputAtkValue>();
            // From the second attacker on, the rate uses the combo count of all attackers up to
            // and including this one; with one attack each, the second attacker gets 1.12 and the
            // third 1.24.
            if (i > 0)
            {
                for (int index = 0; index <= i; index++)
                {
                    range.Add(atkerList[index]);
                }
                // isShow true stops GetComboCount from returning 0 for a one-element prefix; each
                // call also overwrites Recorder.instance.maxCombo, which ends as the full-list
                // count when there are two or more attackers.
                partCombo = this.GetComboCount(range, true);
                comboRate = (float)System.Math.Round((double)(1f + ((partCombo - 1) * comboValue)), 2);
            }
            else if (atkerList.Count == 1)
            {
                comboRate = 1f;
            }
            else
            {
                // First of several attackers: its own combo count is reduced by one when above
                // one, so an opener with 3 attacks gets round(1 + 1 × 0.12, 2) = 1.12 rather than
                // 1.24.
                for (int index = 0; index <= i; index++)
                {
                    range.Add(atkerList[index]);
                }
                partCombo = this.GetComboCount(range, true);
                if (partCombo > 1)
                {
                    partCombo--;
                }
                comboRate = (float)System.Math.Round((double)(1f + ((partCombo - 1) * comboValue)), 2);
            }
            comboRates.Add(comboRate);
        }
        value.comboTimes = comboRates;
        for (int atkerIndex = 0; atkerIndex < atkerList.Count; atkerIndex++)
        {
            OutAtkValue item = new OutAtkValue();
            // Fresh neutral modifiers for each attacker, so states never carry over from one
            // attacker to the next.
            Add_StateValue asv = new Add_StateValue(0, 1f, 0, 0, 1f, 0, 0f, 0f, 1f, 0, 1f, 1f, 0, 0, 0, 0f, 0f, 0, 0, 0, 1f, 1f, 1f, 1f);
            this.GetAllStateValue(atkerList[atkerIndex].list_State, atkerList[atkerIndex].i_Level, ref asv);
            AtkInfo info = this.GetAtkInfo(atkerList[atkerIndex], asv, def);
            // info.i_atk is already rounded, so this only copies it.
            int mainAtk = Mathf.RoundToInt((float)info.i_atk);
            int subAtk = 0;
            // Secondary damage exists only for attackers with a nonzero f_NA; 1000 attack gives
            // round(250) = 250.
            if (atkerList[atkerIndex].f_NA != 0)
            {
                subAtk = Mathf.RoundToInt(info.i_atk * atkMultply_2);
            }
            float criMultiply = 1f;
            // x scales the main hit by the attacker's f_PA against the defender's f_PA, y scales
            // the secondary hit by f_NA; a defender code outside 1, 2, 4 and 8 gives 0 for both.
            Vector2 multply = this.GetMultply(def.f_PA, atkerList[atkerIndex].f_PA, atkerList[atkerIndex].f_NA);
            item.f_multply_1 = multply.x;
            item.f_multply_2 = multply.y;
            // Crit chance is a fraction compared on a per-thousand scale, so an f_Cri of 0.2
            // passes for rolls up to 200.
            if (AppRandom.rand <= (info.f_Cri * 1000f))
            {
                item.isCri = true;
                // Base crit doubles damage and Cri_Dmg_P adds thousandths on top: 500 gives a
                // factor of 2.5.
                criMultiply = 2f + (info.f_CriRate / 1000f);
            }
            else
            {
                item.isCri = false;
            }
            // Defence minus ignored defence, floored at 0; 100 defence with 30 ignored leaves 70.
            int effectiveDef = ((defInfo.i_Def - info.i_Disregard_Def) > 0) ? (defInfo.i_Def - info.i_Disregard_Def) : 0;
            // Worked case: main 1000, no crit, multiplier 1.5 and combo 1.12 give 1680; secondary
            // 250 at 0.5 gives 140, so totalAtk is 1820.
            item.i_AtkEnemy_1 = Mathf.RoundToInt((((mainAtk * criMultiply) * multply.x) * comboMultiply));
            item.i_AtkEnemy_2 = Mathf.RoundToInt((((subAtk * criMultiply) * multply.y) * comboMultiply));
            int totalAtk = item.i_AtkEnemy_1 + item.i_AtkEnemy_2;
            // A second, independent roll decides the miss, so a hit can be both critical and
            // missed.
            int missRoll = AppRandom.rand;
            // A miss zeroes both hits before the later reductions, and zero stays zero through
            // them.
            if (missRoll <= (defInfo.f_Miss * 1000f))
            {
                item.i_AtkEnemy_1 = 0;
                item.i_AtkEnemy_2 = 0;
            }
            else if (effectiveDef >= totalAtk)
            {
                // Defence is never subtracted from damage; it only decides this case, where a hit
                // whose total does not exceed defence is cut to 1, and the secondary is cut to 1
                // only if it exists.
                item.i_AtkEnemy_1 = 1;
                if (subAtk != 0)
                {
                    item.i_AtkEnemy_2 = 1;
                }
            }
            // One display value per combo rate, all derived from the same main plus secondary
            // attack before crit, attribute and reductions.
            item.i_Atk = new List<int>();
            for (int comboIndex = 0; comboIndex < comboRates.Count; comboIndex++)
            {
                item.i_Atk.Add(Mathf.RoundToInt(((float)(mainAtk + subAtk)) * comboRates[comboIndex]));
            }
            // Damage-taken factors come after the miss and defence checks, so Mathf.RoundToInt can
            // turn a floored hit of 1 into 0: with a factor of 0.5, the result 0.5 rounds to the
            // even value 0.
            item.i_AtkEnemy_1 = Mathf.RoundToInt((float)(item.i_AtkEnemy_1 * defInfo.f_Indemnify));
            item.i_AtkEnemy_2 = Mathf.RoundToInt((float)(item.i_AtkEnemy_2 * defInfo.f_Indemnify));
            // Only the main hit is scaled, by the defender's elemental factor that matches the
            // attacker's f_PA; codes other than 1, 2, 4 and 8 skip this step.
            switch (atkerList[atkerIndex].f_PA)
            {
                case 1:
                    item.i_AtkEnemy_1 = Mathf.RoundToInt((float)(item.i_AtkEnemy_1 * defState.Huo_Indemnify));
                    break;

                case 2:
                    item.i_AtkEnemy_1 = Mathf.RoundToInt((float)(item.i_AtkEnemy_1 * defState.Mu_Indemnify));
                    break;

                case 4:
                    item.i_AtkEnemy_1 = Mathf.RoundToInt((float)(item.i_AtkEnemy_1 * defState.Shui_Indemnify));
                    break;

                case 8:
                    item.i_AtkEnemy_1 = Mathf.RoundToInt((float)(item.i_AtkEnemy_1 * defState.Super_Indemnify));
                    break;
            }

            // Damage of one hit times the attack count; 1820 per hit with 2 attacks gives 3640.
            int atks = (item.i_AtkEnemy_1 + item.i_AtkEnemy_2) * info.i_atkTimes;
            item.hitTimes = info.i_atkTimes;

            // Life_Steal starts at 1, so only the part above 1 heals: a factor of 1.1 on 3640
            // damage heals 364.
            item.heal = Mathf.RoundToInt(atks * (info.f_Life_Steal - 1f));
            totalDamage += atks;

            value.AtkList.Add(item);
            value.hitTimes += item.hitTimes;
        }
        value.multply = totalDamage;
        return value;
    }

    /// <summary>
    /// Packs the main and secondary attribute factors into x and y.
    /// </summary>
    public Vector2 GetMultply(int def, int atk1, int atk2)
    {
        Vector2 zero = Vector2.zero;
        zero.x = this.AttributeMul(def, atk1);
        zero.y = this.AttributeMul(def, atk2);
        return zero;
    }

    /// <summary>
    /// Attribute factor of an attack code against a defence code. The same code gives 1; 4 against
    /// 1, 1 against 2 and 2 against 4 give 1.5; attack 8 gives 1.5 against every listed code, and
    /// defence 8 takes 1.5 from any attack; other pairs give 0.5. A defence code other than 1, 2, 4
    /// or 8 returns 0.
    /// </summary>
    public float AttributeMul(int def, int atk)
    {
        float mul = 0f;
        switch (def)
        {
            case 1:
                if (atk == 1)
                {
                    mul = 1f;
                    break;
                }
                if ((atk == 4) || (atk == 8))
                {
                    mul = 1.5f;
                    break;
                }
                mul = 0.5f;
                break;

            case 2:
                if ((atk == 1) || (atk == 8))
                {
                    mul = 1.5f;
                }
                else if (atk == 2)
                {
                    mul = 1f;
                }
                else
                {
                    mul = 0.5f;
                }
                break;

            case 4:
                if (atk == 4)
                {
                    mul = 1f;
                    break;
                }
                if ((atk == 2) || (atk == 8))
                {
                    mul = 1.5f;
                    break;
                }
                mul = 0.5f;
                break;

            case 8:
                mul = 1.5f;
                break;
        }
        return mul;
    }

    /// <summary>
    /// Adds flat defence before applying Def_P, so (100 + 20) × 1.1 rounds to 132; miss adds the
    /// base and state chances as fractions.
    /// </summary>
    public DefInfo GetDefInfo(InputAtkValue iav, Add_StateValue asv)
    {
        return new DefInfo { f_Miss = iav.f_Miss + asv.Miss, i_Def = Mathf.RoundToInt((float)((iav.i_Def + asv.Def) * asv.Def_P)), f_Indemnify = asv.Indemnify };
    }

    /// <summary>
    /// Flat attack plus HP-blended bonuses, each *_1 bonus weighted by 1 − f_HP_P and each *_2
    /// bonus by f_HP_P, is scaled by Atk_P; the enemy-HP bonuses are added after scaling. Example:
    /// 1000 attack, f_HP_P 0.4 and HP_Add_Atk_V_1 100 give 1060, times Atk_P 1.2 gives 1272, plus
    /// enemy f_HP_P 0.5 × Enemy_HP_Add_Atk_2 200 gives 1372.
    /// </summary>
    public AtkInfo GetAtkInfo(InputAtkValue atk, Add_StateValue asv, InputAtkValue def)
    {
        return new AtkInfo { i_atk = Mathf.RoundToInt((((((atk.i_Atk + asv.Atk) + ((1f - atk.f_HP_P) * asv.HP_Add_Atk_V_1)) + (atk.f_HP_P * asv.HP_Add_Atk_V_2) + ((1f - atk.f_HP_P) * asv.HP_Add_Atk_P_1) + (atk.f_HP_P * asv.HP_Add_Atk_P_2)) * asv.Atk_P) + ((1f - def.f_HP_P) * asv.Enemy_HP_Add_Atk_1) + (def.f_HP_P * asv.Enemy_HP_Add_Atk_2))), i_atkTimes = atk.i_AtkTimes + asv.AtkTime, f_Cri = atk.f_Cri + asv.Cri, i_Disregard_Def = asv.Disregard_Def, f_CriRate = asv.Cri_Dmg_P, f_Life_Steal = asv.Life_Steal };
    }

    /// <summary>
    /// Folds every state into v_Attribute, which must arrive holding the neutral starting values.
    /// Flat fields add the value truncated toward zero (12.7 adds 12); chance and HP-percent fields
    /// add value/1000; factor fields multiply by 1 + value/1000, so two +100 entries on Atk_P
    /// compound to 1.21; ids outside 1 to 24 are ignored.
    /// </summary>
    public void GetAllStateValue(List<StateAttribute> allAttribute, int level, ref Add_StateValue v_Attribute)
    {
        foreach (StateAttribute attribute in allAttribute)
        {
            switch (attribute.id)
            {
                case 1:
                    v_Attribute.Atk += (int)this.GetStateValue(attribute.type, attribute.value, level);
                    break;

                case 2:
                    v_Attribute.Atk_P *= 1f + (this.GetStateValue(attribute.type, attribute.value, level) / 1000f);
                    break;

                case 3:
                    v_Attribute.AtkTime += (int)this.GetStateValue(attribute.type, attribute.value, level);
                    break;

                case 4:
                    v_Attribute.HP += (int)this.GetStateValue(attribute.type, attribute.value, level);
                    break;

                case 5:
                    v_Attribute.HP_P *= 1f + (this.GetStateValue(attribute.type, attribute.value, level) / 1000f);
                    break;

                case 6:
                    v_Attribute.Def += (int)this.GetStateValue(attribute.type, attribute.value, level);
                    break;

                case 7:
                    v_Attribute.Cri += this.GetStateValue(attribute.type, attribute.value, level) / 1000f;
                    break;

                case 8:
                    v_Attribute.Miss += 0.001f * this.GetStateValue(attribute.type, attribute.value, level);
                    break;

                case 9:
                    v_Attribute.Life_Steal *= 1f + (this.GetStateValue(attribute.type, attribute.value, level) / 1000f);
                    break;

                case 10:
                    v_Attribute.Skill_CD += (int)this.GetStateValue(attribute.type, attribute.value, level);
                    break;

                case 11:
                    // Damage-taken factors shrink instead of grow: a value of 200 turns a factor
                    // of 1 into 0.8.
                    v_Attribute.Indemnify *= 1f - (this.GetStateValue(attribute.type, attribute.value, level) / 1000f);
                    break;

                case 12:
                    v_Attribute.Def_P *= 1f + (this.GetStateValue(attribute.type, attribute.value, level) / 1000f);
                    break;

                case 13:
                    v_Attribute.Disregard_Def = v_Attribute.Disregard_Def + ((int)this.GetStateValue(attribute.type, attribute.value, level));
                    break;

                case 14:
                    v_Attribute.HP_Add_Atk_V_1 += (int)this.GetStateValue(attribute.type, attribute.value, level);
                    break;

                case 15:
                    v_Attribute.HP_Add_Atk_V_2 += (int)this.GetStateValue(attribute.type, attribute.value, level);
                    break;

                case 16:
                    v_Attribute.HP_Add_Atk_P_1 += this.GetStateValue(attribute.type, attribute.value, level) / 1000f;
                    break;

                case 17:
                    v_Attribute.HP_Add_Atk_P_2 += this.GetStateValue(attribute.type, attribute.value, level) / 1000f;
                    break;

                case 18:
                    v_Attribute.Enemy_HP_Add_Atk_1 += (int)this.GetStateValue(attribute.type, attribute.value, level);
                    break;

                case 19:
                    v_Attribute.Enemy_HP_Add_Atk_2 += (int)this.GetStateValue(attribute.type, attribute.value, level);
                    break;

                case 20:
                    v_Attribute.Cri_Dmg_P += (int)this.GetStateValue(attribute.type, attribute.value, level);
                    break;

                case 21:
                    v_Attribute.Huo_Indemnify *= 1f - (this.GetStateValue(attribute.type, attribute.value, level) / 1000f);
                    break;

                case 22:
                    v_Attribute.Mu_Indemnify *= 1f - (this.GetStateValue(attribute.type, attribute.value, level) / 1000f);
                    break;

                case 23:
                    v_Attribute.Shui_Indemnify *= 1f - (this.GetStateValue(attribute.type, attribute.value, level) / 1000f);
                    break;

                case 24:
                    v_Attribute.Super_Indemnify *= 1f - (this.GetStateValue(attribute.type, attribute.value, level) / 1000f);
                    break;
            }
        }
    }

    /// <summary>
    /// Type 1 returns value unchanged; any other type scales by level percent, so 50 at level 30
    /// gives 15, and at the default level 0 it gives 0.
    /// </summary>
    public float GetStateValue(int typy, float value, int level = 0)
    {
        if (typy == 1)
        {
            return value;
        }
        return ((value * level) / 100f);
    }

    public void PetValueUpdate(ref Pet p, List<StateAttribute> sa)
    {
        Add_StateValue asv = new Add_StateValue(0, 1f, 0, 0, 1f, 0, 0f, 0f, 1f, 0, 1f, 1f, 0, 0, 0, 0f, 0f, 0, 0, 0, 1f, 1f, 1f, 1f);
        this.GetAllStateValue(sa, p.mAttribute.Level, ref asv);
    }

    /// <summary>
    /// Sums attack times plus the pet's extra attack times over the list. A single attacker yields
    /// 0 unless isShow is set, and an empty list yields 0; every path except that single-attacker
    /// early return also stores the result in Recorder.instance.maxCombo.
    /// </summary>
    public int GetComboCount(List<InputAtkValue> i, bool isShow = false)
    {
        if ((i.Count == 1) && !isShow)
        {
            return 0;
        }
        int count = 0;
        foreach (InputAtkValue atker in i)
        {
            count += atker.i_AtkTimes + atker.pet.mAttribute.additionalAttackTimes();
        }
        Recorder.instance.maxCombo = count;
        return count;
    }

}
