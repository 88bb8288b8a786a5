/*
 * Turns server replies, given as positional JSON arrays or keyed JSON objects, into the static
 * stores on PlayerConfig, SystemConfig and UIClass that the rest of the game reads. Most Load
 * methods clear their target first and rebuild it. The ReLoad and Remove methods patch existing
 * entries by key, so they only make sense after the matching full load. Columns are read by fixed
 * index, so every method depends on the server's column order. Some methods build on earlier
 * loads: InitFightTeamPropertyList combines the team, pet and refit stores, InitPlayer2FightData
 * reads the tables that LoadPlayer2Info fills, and ClearStageAddRes uses the drop list that
 * LoadStageEntry builds.
 */
using Boomlagoon.JSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every loader is static and writes into shared global collections, so an instance carries no
/// state of its own.
/// </summary>
public class LoadData
{    
    public LoadData()
    {

    }

    private static Dictionary<string, int> jt;

    //玩家基本属性
    public static void LoadBasic(JSONArray json)
    {
        // Fields are taken by fixed position in the basic row. Positions 1, 2 and 4 are skipped,
        // and 14 to 17 are read further down as flags and counters. If the server reorders its
        // columns, every value shifts without any error.
        PlayerConfig.UserBasic.user_id = json[0].Str;
        PlayerConfig.UserBasic.nickname = json[3].Str;
        PlayerConfig.UserBasic.user_level = json[5].Str;
        PlayerConfig.UserBasic.user_diamond = json[6].Str;
        PlayerConfig.UserBasic.user_coins = json[7].Str;
        PlayerConfig.UserBasic.current_exp = json[8].Str;
        // int.Parse throws FormatException on an empty or non-integer column. The load then stops
        // with the earlier fields already written.
        PlayerConfig.UserBasic.additional_bag_space = int.Parse(json[9].Str);
        PlayerConfig.UserBasic.vip_level = json[10].Str;
        PlayerConfig.UserBasic.energy = json[11].Str;
        PlayerConfig.UserBasic.energy_update_time = json[12].Str;
        PlayerConfig.UserBasic.sex = json[13].Str;
        PlayerConfig.UserBasic.user_diamond_debris = json[18].Str;
        PlayerConfig.UserBasic.month_ticket_remain = int.Parse(json[19].Str);
        // A count above zero becomes true. For example "3" gives NewMsg = true and "0" gives
        // false.
        PlayerConfig.UserBasic.NewMsg = int.Parse(json[14].Str) > 0 ? true : false;
        PlayerConfig.UserBasic.NewBonus = int.Parse(json[15].Str) > 0 ? true : false;
        // This flag is inverted compared with the two above: a positive value at index 16 gives
        // Sign = false, and "0" gives true.
        PlayerConfig.UserBasic.Sign = int.Parse(json[16].Str) > 0 ? false : true;
        PlayerConfig.UserBasic.Unlock_times = int.Parse(json[17].Str);
        
        // Stores Time.time truncated to whole seconds, so 12.8 becomes 12, and resets AddVal to 0
        // each time basic data arrives.
        UIClass.staTime =(int)Time.time;
        UIClass.AddVal =0;
        Debua.TORVEFEN("Application.loadedLevelName  >>  " + Application.loadedLevelName);
        // The main scene controller is refreshed only when the loaded scene is named Main. In any
        // other scene the new values simply wait in PlayerConfig until something reads them.
        if (Application.loadedLevelName == "Main")
        {
            MainSceneContoller.Instance.BindPlayerInfo();
            MainSceneContoller.Instance.TiLiDaoJiTime();
        }
    }

    //玩家宠物信息
    public static void LoadPetList(JSONArray json)
    {
        // Both stores are rebuilt from scratch. PetCountList is also fed by LoadPetCount, so
        // calling this afterwards discards whatever that call added.
        PlayerConfig.UserPetList.Clear();
        PlayerConfig.PetCountList.Clear();
        foreach (JSONValue item in json)
        {
            // Each element is itself a JSON array. It is reparsed from its text form to get
            // indexed access to columns 0 to 6.
            JSONArray temArray = JSONArray.Parse(item.ToString());
            PlayerStruct.Pet temPet = new PlayerStruct.Pet();
            temPet.AutoPetID = temArray[0].Str;
            temPet.PetID = temArray[1].Str;
            temPet.Level = temArray[2].Str;
            temPet.Exp = temArray[3].Str;
            temPet.Fight = temArray[4].Str;
            temPet.AtkAdded = temArray[5].Str;
            temPet.HpAdded = temArray[6].Str;
            // Add throws if the same AutoPetID appears twice in one reply. ReLoadPetList uses the
            // indexer instead, which accepts duplicates.
            PlayerConfig.UserPetList.Add(temPet.AutoPetID, temPet);
            // PetCountList keeps each PetID only once. Two pets with different AutoPetIDs but the
            // same PetID add a single entry.
            if (!PlayerConfig.PetCountList.Contains(temPet.PetID))
            {
                PlayerConfig.PetCountList.Add(temPet.PetID);
            }
        }
    }

    //获取一只或多只的宠物信息,显示部分重新获取的宠物
    public static void ReLoadPetList(JSONArray json, bool show = false)
    {
        // With show set, UIClass.petList is emptied and then filled with exactly the pets in this
        // reply. UserPetList is patched either way and keeps every earlier pet.
        if (show) { UIClass.petList.Clear(); }
        foreach (JSONValue item in json)
        {
            JSONArray temArray = JSONArray.Parse(item.ToString());
            PlayerStruct.Pet temPet = new PlayerStruct.Pet();
            temPet.AutoPetID = temArray[0].Str;
            temPet.PetID = temArray[1].Str;
            temPet.Level = temArray[2].Str;
            temPet.Exp = temArray[3].Str;
            temPet.Fight = temArray[4].Str;
            temPet.AtkAdded = temArray[5].Str;
            temPet.HpAdded = temArray[6].Str;
            if (show) { UIClass.petList.Add(temPet); }
            // The indexer adds a new pet or replaces the one with the same AutoPetID, so this
            // never throws on duplicates. Pets missing from the reply are never removed, and
            // PetCountList is not touched.
            PlayerConfig.UserPetList[temPet.AutoPetID] = temPet;
        }
    }

    //某一宠物信息
    public static void RemovePetFromList(string AutoPetID)
    {
        // Only UserPetList changes; team and refit entries keyed by the same AutoPetID stay in
        // place. Removing an absent key does nothing on a Dictionary or Hashtable, so unknown IDs
        // are ignored.
        PlayerConfig.UserPetList.Remove(AutoPetID);
    }
    //多只宠物信息
    public static void RemovePetFromList(string[] AutoPetIDS)
    {
        foreach (string item in AutoPetIDS)
        {
            PlayerConfig.UserPetList.Remove(item);
        }
    }
    //多只宠物信息  JSONArray
    public static void RemovePetFromList(JSONArray AutoPetIDS)
    {
        // Each element is read with .Str, so this array must hold plain string IDs rather than
        // nested rows.
        foreach (var item in AutoPetIDS)
        {
            PlayerConfig.UserPetList.Remove(item.Str);
        }
    }

    //消耗部分物品资源信息
    public static void RemoveResFromItemList(string itemID, string surplusNum)
    {
        Debua.TORVEFEN("itemID : " + itemID + "surplusNum : " + surplusNum);
        // An itemID that is not in ResTable is ignored entirely, and the player's item list stays
        // unchanged for it.
        if (SystemConfig.ResTable.ContainsKey(itemID))
        {
            string type = ((SystemStruct.ResourceType)SystemConfig.ResTable[itemID]).Type;
            // surplusNum is the amount left after spending, not the amount spent. "0" removes the
            // entry, while "4" replaces the stored amount with 4. A non-numeric value throws
            // before anything changes.
            if (int.Parse(surplusNum) == 0)
            {
                PlayerConfig.UserItemList.Remove(itemID);
            }
            else
            {
                // A new Item is built instead of editing the stored one. The indexer inserts it
                // even when the ID was not owned before.
                PlayerStruct.Item temItem = new PlayerStruct.Item();
                temItem.ItemID = itemID;
                temItem.Amount = surplusNum;
                PlayerConfig.UserItemList[itemID] = temItem;
            }
        }
    }
    //批量消耗物品  
    public static void RemoveResFromItemList(JSONArray json)
    {
        // Batch form of the method above. Each row is [itemID, remaining amount], and the same
        // rules apply: unknown IDs are skipped, "0" removes the entry, and any other value
        // overwrites it.
        foreach (JSONValue item in json)
        {
            JSONArray temArray = JSONArray.Parse(item.ToString());
			Debug.Log("<<<<<<<<1"+temArray[0].Str);
            if (SystemConfig.ResTable.ContainsKey(temArray[0].Str))
            {
                string type = ((SystemStruct.ResourceType)SystemConfig.ResTable[temArray[0].Str]).Type;
                if (int.Parse(temArray[1].Str) == 0)
                {
                    PlayerConfig.UserItemList.Remove(temArray[0].Str);
                }
                else
                {
                    PlayerStruct.Item temItem = new PlayerStruct.Item();
                    temItem.ItemID = temArray[0].Str;
                    temItem.Amount = temArray[1].Str;
                    PlayerConfig.UserItemList[temArray[0].Str] = temItem;
                }

            }
        }
    }

    //玩家阵容信息
    public static void LoadTeamList(JSONArray json)
    {
        // Rebuilds teams as lists keyed by TeamID, plus a collection of every AutoPetID that
        // appears in any team.
        PlayerConfig.UserPetTeamList.Clear();
        PlayerConfig.UserPetAutoIDInTeam.Clear();
        foreach (JSONValue item in json)
        {
            JSONArray temArray = JSONArray.Parse(item.ToString());
            PlayerStruct.PetTeam temTeam = new PlayerStruct.PetTeam();
            temTeam.TeamID = temArray[0].Str;
            temTeam.AutoPetID = temArray[1].Str;
            temTeam.AtkOrder = temArray[2].Str;
            temTeam.Leader = temArray[3].Str;
            // This one-element list is used only when the row starts a new team. For later rows of
            // the same team it is discarded.
            List<PlayerStruct.PetTeam> petTeamList = new List<PlayerStruct.PetTeam>();
            petTeamList.Add(temTeam);
            if (PlayerConfig.UserPetTeamList.ContainsKey(temTeam.TeamID))
            {                
                // Leader rows with "1" go to the front of their team's list, and other rows go to
                // the end. Example: rows for team 1 arriving as A (0), B (1), C (0) give [A], then
                // [B, A], then [B, A, C]. Non-leaders keep reply order, not AtkOrder.
                if (temTeam.Leader == "1")
                {
                    ((List<PlayerStruct.PetTeam>)PlayerConfig.UserPetTeamList[temTeam.TeamID]).Insert(0, temTeam);
                }
                else
                {
                    ((List<PlayerStruct.PetTeam>)PlayerConfig.UserPetTeamList[temTeam.TeamID]).Add(temTeam);
                }
            }
            else
            {
                PlayerConfig.UserPetTeamList.Add(temTeam.TeamID, petTeamList);
            }
            // A pet that sits in several teams is recorded here once.
            if (!PlayerConfig.UserPetAutoIDInTeam.Contains(temTeam.AutoPetID))
            {
                PlayerConfig.UserPetAutoIDInTeam.Add(temTeam.AutoPetID);
            }
        }
    }

    //资源信息  用于快速集合
    public static void ReLoadItemListByRush(JSONArray json)
    {
        // Fills only the UI list used for this screen. UserItemList is left as it was, so stored
        // amounts are not updated from this reply.
        UIClass.rushGetitemList.Clear();
        foreach (JSONValue item in json)
        {
            JSONArray temArray = JSONArray.Parse(item.ToString());
            PlayerStruct.Item temItem = new PlayerStruct.Item();
            temItem.ItemID = temArray[0].Str;
            temItem.Amount = temArray[1].Str;
            Debug.LogError("item.ItemID" + temItem.ItemID + "item.Count" + temItem.Amount);
            UIClass.rushGetitemList.Add(temItem);
        }
    }

    //资源信息    用于显示
    public static void ReLoadItemList(JSONArray json, bool show = false)
    {
        // With show set, the display list is reset to just this reply. Every row is upserted into
        // UserItemList with the amount the server sent, which replaces the old amount rather than
        // adding to it. For example, 5 stored and "7" received leaves 7.
        if (show) { UIClass.itemList.Clear(); }
        foreach (JSONValue item in json)
        {
            JSONArray temArray = JSONArray.Parse(item.ToString());
            PlayerStruct.Item temItem = new PlayerStruct.Item();
            temItem.ItemID = temArray[0].Str;
            temItem.Amount = temArray[1].Str;
            if (show) { UIClass.itemList.Add(temItem); }
            if (PlayerConfig.UserItemList.ContainsKey(temItem.ItemID))
            {
                PlayerConfig.UserItemList[temItem.ItemID] = temItem;
            }
            else
            {
                PlayerConfig.UserItemList.Add(temItem.ItemID, temItem);
            }
        }
    }

    //资源信息
    public static void LoadItemList(JSONArray json)
    {
        // Full rebuild of the item store. A repeated ItemID in one reply makes Add throw.
        PlayerConfig.UserItemList.Clear();
        foreach (JSONValue item in json)
        {
            JSONArray temArray = JSONArray.Parse(item.ToString());
            PlayerStruct.Item temItem = new PlayerStruct.Item();
            temItem.ItemID = temArray[0].Str;
            temItem.Amount = temArray[1].Str;
            PlayerConfig.UserItemList.Add(temItem.ItemID, temItem);
        }
    }

    //从获取的部件根据宠物原ID  从PlayerConfig.UserRefitList [type 2] 并排除重复的  type-1   宠物号为键
    public static void ReLoadRefitList(JSONArray json)
    {
        // Merges refit parts into UserRefitList by AutoPetID without clearing the store. Pets
        // absent from the reply keep their parts.
        foreach (JSONValue item in json)
        {
            JSONArray temArray = JSONArray.Parse(item.ToString());
            PlayerStruct.RefitPart temRefitPart = new PlayerStruct.RefitPart();
            temRefitPart.AutoPartID = temArray[0].Str;
            temRefitPart.AutoPetID = temArray[1].Str;
            temRefitPart.PartID = temArray[2].Str;
            List<PlayerStruct.RefitPart> temRefitPartList = new List<PlayerStruct.RefitPart>();
            temRefitPartList.Add(temRefitPart);
            if (PlayerConfig.UserRefitList.ContainsKey(temRefitPart.AutoPetID))
            {
                List<PlayerStruct.RefitPart> reList = (List<PlayerStruct.RefitPart>)PlayerConfig.UserRefitList[temRefitPart.AutoPetID];
                // Scanning backwards lets RemoveAt run without skipping the element that follows.
                // Every old part with the same AutoPartID is dropped, so the new row replaces it
                // instead of duplicating it. Example: pet 7 holds [p1, p2] and a row for p2
                // arrives, giving [p1] and then [p1, new p2]. Only this pet's list is searched, so
                // a part still recorded under another AutoPetID stays there too.
                for (int i = reList.Count - 1; i >= 0; i--)
                {
                    if (reList[i].AutoPartID == temRefitPart.AutoPartID)
                    {
                        reList.RemoveAt(i);
                    }
                }
                ((List<PlayerStruct.RefitPart>)PlayerConfig.UserRefitList[temRefitPart.AutoPetID]).Add(temRefitPart);
            }
            else
            {
                PlayerConfig.UserRefitList.Add(temRefitPart.AutoPetID, temRefitPartList);
            }
        }
    }

    //玩家部件信息
    public static void LoadRefitList(JSONArray json)
    {
        // Full rebuild that groups parts per AutoPetID in reply order. Unlike ReLoadRefitList,
        // there is no check for a repeated AutoPartID.
        PlayerConfig.UserRefitList.Clear();
        foreach (JSONValue item in json)
        {
            JSONArray temArray = JSONArray.Parse(item.ToString());
            PlayerStruct.RefitPart temRefitPart = new PlayerStruct.RefitPart();
            temRefitPart.AutoPartID = temArray[0].Str;
            temRefitPart.AutoPetID = temArray[1].Str;
            temRefitPart.PartID = temArray[2].Str;
            List<PlayerStruct.RefitPart> temRefitPartList = new List<PlayerStruct.RefitPart>();
            temRefitPartList.Add(temRefitPart);
            if (PlayerConfig.UserRefitList.ContainsKey(temRefitPart.AutoPetID))
            {
                ((List<PlayerStruct.RefitPart>)PlayerConfig.UserRefitList[temRefitPart.AutoPetID]).Add(temRefitPart);
            }
            else
            {
                PlayerConfig.UserRefitList.Add(temRefitPart.AutoPetID, temRefitPartList);
            }
        }
    }

    //邀请奖
    public static void LoadInviteBonus(JSONArray json)
    {
        // Reward rows are grouped by BID. Two rows with the same BID become one key holding a
        // two-element list.
        PlayerConfig.UserInviteBonusList.Clear();
        foreach (JSONValue item in json)
        {
            JSONArray temArray = JSONArray.Parse(item.ToString());
            Debug.Log(temArray[0].Str);
            PlayerStruct.InviteBonus temInviteBonus = new PlayerStruct.InviteBonus();
            temInviteBonus.BID = temArray[0].Str;
            temInviteBonus.ItemID = temArray[1].Str;
            temInviteBonus.ItemCount = temArray[2].Str;
            List<PlayerStruct.InviteBonus> temInviteBonusList = new List<PlayerStruct.InviteBonus>();
            temInviteBonusList.Add(temInviteBonus);
            if (PlayerConfig.UserInviteBonusList.ContainsKey(temInviteBonus.BID))
            {
                ((List<PlayerStruct.InviteBonus>)PlayerConfig.UserInviteBonusList[temInviteBonus.BID]).Add(temInviteBonus);
            }
            else
            {
                PlayerConfig.UserInviteBonusList.Add(temInviteBonus.BID, temInviteBonusList);
            }
        }
    }

    //玩家2 信息  保留装备信息  和临时宠物信息  并为战斗时 初始化FightList   用于布阵 2的布阵     战斗2的布阵
    public static void LoadPlayer2Info(JSONArray petList, JSONObject refitList)
    {
        // petList rows have eight columns, including attack position and leader flag. refitList is
        // an object whose keys are player 2 AutoPetIDs, each mapping to an array of [AutoPartID,
        // PartID] rows.
        PlayerConfig.Player2RefitTable.Clear();
        PlayerConfig.Player2PetTable.Clear();
        foreach (JSONValue item in petList)
        {
            JSONArray temArray = JSONArray.Parse(item.ToString());
            PlayerStruct.Player2Pet temPlayer2Pet = new PlayerStruct.Player2Pet();
            temPlayer2Pet.AutoPetID = temArray[0].Str;
            temPlayer2Pet.PetID = temArray[1].Str;
            temPlayer2Pet.Level = temArray[2].Str;
            temPlayer2Pet.AtkPos = temArray[3].Str;
            temPlayer2Pet.IsLeader = temArray[4].Str;
            temPlayer2Pet.Fight = temArray[5].Str;
            temPlayer2Pet.AtkAdded = temArray[6].Str;
            temPlayer2Pet.HpAdded = temArray[7].Str;
            // Add throws on a repeated AutoPetID, which leaves both tables partly filled and skips
            // the fight list build.
            PlayerConfig.Player2PetTable.Add(temPlayer2Pet.AutoPetID, temPlayer2Pet);
        }
        // Parts are read only for pets present in petList. Keys in refitList with no matching pet
        // are skipped, and a null refitList leaves every pet without parts.
        foreach (string key in PlayerConfig.Player2PetTable.Keys)
        {
            if (refitList != null && refitList.ContainsKey(key))
            {
                JSONArray json = refitList.GetArray(key);
                if (json != null)
                {
                    foreach (JSONValue item in json)
                    {
                        JSONArray temArray = JSONArray.Parse(item.ToString());
                        PlayerStruct.RefitPart temRefitPart = new PlayerStruct.RefitPart();
                        temRefitPart.AutoPartID = temArray[0].Str;
                        // The pet ID comes from the object key, because these part rows carry only
                        // two columns.
                        temRefitPart.AutoPetID = key;
                        temRefitPart.PartID = temArray[1].Str;
                        List<PlayerStruct.RefitPart> temRefitPartList = new List<PlayerStruct.RefitPart>();
                        temRefitPartList.Add(temRefitPart);
                        if (PlayerConfig.Player2RefitTable.ContainsKey(key))
                        {
                            ((List<PlayerStruct.RefitPart>)PlayerConfig.Player2RefitTable[key]).Add(temRefitPart);
                        }
                        else
                        {
                            PlayerConfig.Player2RefitTable.Add(key, temRefitPartList);
                        }
                    }
                }
            }
        }
        // Runs last, once both tables are complete, because the fight list is built from them.
        InitPlayer2FightData();
    }

    //2 战斗数据处理
    public static void InitPlayer2FightData()
    {
        // Each entry in Player2PetTable becomes one Fight. The list follows the table's
        // enumeration order, and atkOrder carries the pet's AtkPos.
        PlayerConfig.Player2FightList.Clear();
        foreach (PlayerStruct.Player2Pet item in PlayerConfig.Player2PetTable.Values)
        {
            PlayerStruct.Fight t_fight = new PlayerStruct.Fight();
            t_fight.autoPetID = item.AutoPetID;
            t_fight.atkOrder = item.AtkPos;
            // IsLeader, AtkAdded and HpAdded are parsed to int here. A non-numeric value throws
            // midway, leaving part of the list built.
            t_fight.isLeader = int.Parse(item.IsLeader);
            t_fight.petID = item.PetID;
            t_fight.petLevel = item.Level;
            t_fight.refitParts = new List<PlayerStruct.RefitPart>();
            t_fight.atkAdd = int.Parse(item.AtkAdded);
            t_fight.hpAdd = int.Parse(item.HpAdded);
            if (PlayerConfig.Player2RefitTable.ContainsKey(item.AutoPetID))
            {
                // The stored list is assigned, not copied. Adding parts to this fight entry
                // therefore also changes Player2RefitTable.
                t_fight.refitParts = (List<PlayerStruct.RefitPart>)PlayerConfig.Player2RefitTable[item.AutoPetID];
            }
            PlayerConfig.Player2FightList.Add(t_fight);
        }
    }
    //每日任务 成就
    public static void LoadAwardList(JSONArray json)
    {
        PlayerConfig.AwardList.Clear();
        bool IsOne = false;
        foreach (JSONValue item in json)
        {
            JSONArray temArray = JSONArray.Parse(item.ToString());
            PlayerStruct.Award temAward = new PlayerStruct.Award();
            temAward.AutoTaskID = temArray[0].Str;
            temAward.task_id = temArray[1].Str;
            temAward.task_schedule_value = temArray[2].Str;
            temAward.is_done = temArray[3].Str;
            temAward.task_type = temArray[4].Str;
            temAward.task_name = temArray[5].Str;
            temAward.task_icon = temArray[6].Str;
            temAward.target_value = temArray[7].Str;
            temAward.target_desc = temArray[8].Str;
            temAward.get_bonus = temArray[9].Str;
            // Rows with is_done "1" and get_bonus "0" are moved toward the front. All other rows
            // are appended in reply order after them.
            if (temAward.get_bonus == "0" && temAward.is_done == "1")
            {
                // Task 1001 is inserted at index 0 and sets IsOne. After that, other front rows go
                // to index 1, so 1001 stays first. Example: A (front), 1001 (front), B (front), C
                // (other) give [A], then [1001, A], then [1001, B, A], then [1001, B, A, C].
                if (temAward.task_id == "1001")
                {
                    PlayerConfig.AwardList.Insert(0, temAward);
                    IsOne = true;
                }
                else
                {
                    // Until 1001 has been seen, front rows are inserted at index 0, so they end up
                    // in reverse of reply order.
                    if (IsOne)
                    {
                        PlayerConfig.AwardList.Insert(1, temAward);
                    }
                    else
                    {
                        PlayerConfig.AwardList.Insert(0, temAward);
                    }
                    
                }
            }
            else
            {
                PlayerConfig.AwardList.Add(temAward);
            }
        }
    }

    //每日任务奖励
    public static void LoadAwardBonusList(JSONArray json)
    {
        // Reward rows are grouped into one list per task_id, in reply order.
        PlayerConfig.AwardBonusList.Clear();
        foreach (JSONValue item in json)
        {
            JSONArray temArray = JSONArray.Parse(item.ToString());
            PlayerStruct.AwardBonus temAwardBonus = new PlayerStruct.AwardBonus();
            temAwardBonus.task_id = temArray[0].Str;
            temAwardBonus.bonus_id = temArray[1].Str;
            temAwardBonus.bonus_amount = temArray[2].Str;
            List<PlayerStruct.AwardBonus> temPlayerStruct = new List<PlayerStruct.AwardBonus>();
            temPlayerStruct.Add(temAwardBonus);
            if (PlayerConfig.AwardBonusList.ContainsKey(temAwardBonus.task_id))
            {
                ((List<PlayerStruct.AwardBonus>)PlayerConfig.AwardBonusList[temAwardBonus.task_id]).Add(temAwardBonus);
            }
            else
            {
                PlayerConfig.AwardBonusList.Add(temAwardBonus.task_id, temPlayerStruct);
            }
        }
    }
    //玩家副本进度
    public static void LoadStageHistory(JSONArray json)
    {
        // Keyed by stage_id, so a repeated stage in one reply makes Add throw.
        PlayerConfig.StageHistory.Clear();
        foreach (JSONValue item in json)
        {
            JSONArray temArray = JSONArray.Parse(item.ToString());
            PlayerStruct.Stage temStage = new PlayerStruct.Stage();
            temStage.stage_id = temArray[0].Str;
            temStage.stage_star = temArray[1].Str;
            temStage.is_current_stage = temArray[2].Str;
            PlayerConfig.StageHistory.Add(temStage.stage_id, temStage);
        }
    }

    /// <summary>
    /// Each stage is mapped to its map_id through StageList, then to its world entry through
    /// WorldTable. Stages whose world has map_type "6" are removed from history; all others stay.
    /// </summary>
    public static void ClearStageHistoryByFightEt()
    {
        // Keys are copied first, because removing entries while enumerating Keys throws
        // InvalidOperationException.
        List<string> temList = new List<string>();
        foreach (string item in PlayerConfig.StageHistory.Keys)
        {
            temList.Add(item);
        }
        foreach (string item in temList)
        {
            // A stage missing from StageList, or a map missing from WorldTable, throws here
            // instead of being skipped.
            string mapID = ((SystemStruct.Stage)SystemConfig.StageList[item]).map_id;
            if (((SystemStruct.World)SystemConfig.WorldTable[mapID]).map_type == "6")
            {
                PlayerConfig.StageHistory.Remove(item);
            }
        }
    }

    //增加玩家副本进度
    public static void LoadStageHistoryAddPlus(string stageID, string stageStar = "0")
    {
        // Keys are copied to a list first, because writing through the indexer while enumerating
        // Keys would invalidate the enumerator.
        List<string> temList = new List<string>();
        foreach (string item in PlayerConfig.StageHistory.Keys)
        {
            temList.Add(item);
        }
        foreach (string item in temList)
        {
            // Each entry is read, changed and written back, so the change is kept in the table
            // even when the stored Stage is a copy.
            PlayerStruct.Stage temStage = (PlayerStruct.Stage)PlayerConfig.StageHistory[item];
            temStage.is_current_stage = "0";
            PlayerConfig.StageHistory[item] = temStage;
        }
        // After every stage has been cleared, exactly one stage has is_current_stage "1": this
        // one, whether new or existing. Its star value is always overwritten, so the default "0"
        // resets an existing stage's stars. Example: history {10: "1", 11: "0"} and a call with 12
        // leave 10 and 11 at "0" and add 12 with "1" and stars "0".
        if (!PlayerConfig.StageHistory.ContainsKey(stageID))
        {
            PlayerStruct.Stage temStage = new PlayerStruct.Stage();
            temStage.stage_id = stageID;
            temStage.stage_star = stageStar;
            temStage.is_current_stage = "1";
            PlayerConfig.StageHistory.Add(temStage.stage_id, temStage);
        }
        else
        {
            PlayerStruct.Stage temStage = (PlayerStruct.Stage)PlayerConfig.StageHistory[stageID];
            temStage.is_current_stage = "1";
            temStage.stage_star = stageStar;
            PlayerConfig.StageHistory[stageID] = temStage;
        }
    }

    //邮件标题
    public static void LoadMailList(JSONArray json)
    {
        // Mail headers are appended in reply order with eight columns each. Nothing is
        // deduplicated by msg_id.
        PlayerConfig.MailList.Clear();
        foreach (JSONValue item in json)
        {
            JSONArray temArray = JSONArray.Parse(item.ToString());
            PlayerStruct.Mail temMail = new PlayerStruct.Mail();
            temMail.msg_id = temArray[0].Str;
            temMail.flag = temArray[1].Str;
            temMail.is_done = temArray[2].Str;
            temMail.msg_type = temArray[3].Str;
            temMail.sender = temArray[4].Str;
            temMail.title = temArray[5].Str;
            temMail.content = temArray[6].Str;
            temMail.create_time = temArray[7].Str;
            PlayerConfig.MailList.Add(temMail);
        }
    }

    //邮件内容
    public static void LoadMail(JSONObject json)
    {
        // Both mail stores are cleared even when the reply lacks one or both keys. A missing
        // "list" or "bonus" therefore leaves that store empty.
        PlayerConfig.UserMailList.Clear();
        PlayerConfig.MailBonusList.Clear();
        if (json.ContainsKey("list") && json.GetArray("list") != null)
        {
            JSONArray temUserMailList = (json.GetArray("list"));
            foreach (JSONValue item in temUserMailList)
            {
                JSONArray temArray = JSONArray.Parse(item.ToString());
                PlayerStruct.MailItem temMail = new PlayerStruct.MailItem();
                temMail.MessageID = temArray[0].Str;
                temMail.IsRead = temArray[1].Str;
                temMail.Type = temArray[2].Str;
                temMail.Addresser = temArray[3].Str;
                temMail.Title = temArray[4].Str;
                temMail.Body = temArray[5].Str;
                temMail.Date = temArray[6].Str;
                PlayerConfig.UserMailList.Add(temMail);
            }
        }
        // Attachments are grouped by MessageID. A mail carrying two items holds a two-element list
        // under its ID.
        if (json.ContainsKey("bonus")) 
        {
            JSONArray temUserMailList = json.GetArray("bonus");
            foreach (JSONValue item in temUserMailList)
            {
                JSONArray temArray = JSONArray.Parse(item.ToString());
                PlayerStruct.MailBonus temMailBonus = new PlayerStruct.MailBonus();
                temMailBonus.MessageID = temArray[0].Str;
                temMailBonus.ItemID = temArray[1].Str;
                temMailBonus.Count = temArray[2].Str;
                List<PlayerStruct.MailBonus> temMailBonusList = new List<PlayerStruct.MailBonus>();
                temMailBonusList.Add(temMailBonus);
                if (PlayerConfig.MailBonusList.ContainsKey(temMailBonus.MessageID))
                {
                    ((List<PlayerStruct.MailBonus>)PlayerConfig.MailBonusList[temMailBonus.MessageID]).Add(temMailBonus);
                }
                else
                {
                    PlayerConfig.MailBonusList.Add(temMailBonus.MessageID, temMailBonusList);
                }
            }
        }
    }

    //初始化战斗的队伍信息
    public static void InitFightTeamPropertyList(int teamID)
    {
        // Builds PlayerConfig.FightList for team teamID from the team rows, pet stats and refit
        // parts. LoadTeamList, LoadPetList and LoadRefitList must have filled their stores first.
        // Every AutoPetID in the team must exist in UserPetList, or the cast below fails.
        PlayerConfig.FightList.Clear();
        if (PlayerConfig.UserPetTeamList.ContainsKey(teamID.ToString()))
        {
            // Fighters follow the team list order, which puts a leader row first when LoadTeamList
            // saw one.
            List<PlayerStruct.PetTeam> temList = (List<PlayerStruct.PetTeam>)PlayerConfig.UserPetTeamList[teamID.ToString()];
            foreach (PlayerStruct.PetTeam item in temList)
            {
                PlayerStruct.Fight t_fight = new PlayerStruct.Fight();
                PlayerStruct.Pet temPet = (PlayerStruct.Pet)PlayerConfig.UserPetList[item.AutoPetID];
                t_fight.autoPetID = item.AutoPetID;
                t_fight.atkOrder = item.AtkOrder;
                t_fight.isLeader = int.Parse(item.Leader);
                t_fight.petID = temPet.PetID;
                t_fight.petLevel = temPet.Level;
                t_fight.refitParts = new List<PlayerStruct.RefitPart>();
                // Fight, AtkAdded and HpAdded must be numeric strings. int.Parse throws otherwise,
                // leaving FightList partly built.
                t_fight.petFight = int.Parse(temPet.Fight);
                t_fight.atkAdd = int.Parse(temPet.AtkAdded);
                t_fight.hpAdd = int.Parse(temPet.HpAdded);
                // Parts are copied into a fresh list one by one, so adding warship parts below
                // never changes UserRefitList.
                if (PlayerConfig.UserRefitList.ContainsKey(item.AutoPetID))
                {
                    foreach (PlayerStruct.RefitPart refitpart in (List<PlayerStruct.RefitPart>)PlayerConfig.UserRefitList[item.AutoPetID])
                    {
                        t_fight.refitParts.Add(refitpart);
                    }
                }

                // In FightET mode every fighter also receives each warship part. These parts are
                // built with only PartID set, so their AutoPartID and AutoPetID keep default
                // values.
                if (UIClass.GameMethod == SystemStruct.GameMethod.FightET && PlayerConfig.WarshipInfo.refit_list != null && PlayerConfig.WarshipInfo.refit_list.Count > 0)
                {
                    foreach (string refitid in PlayerConfig.WarshipInfo.refit_list)
                    {
                        PlayerStruct.RefitPart temPart = new PlayerStruct.RefitPart();
                        temPart.PartID = refitid;
                        t_fight.refitParts.Add(temPart);
                    }
                }

                PlayerConfig.FightList.Add(t_fight);
            }
        }
        else
        {
            // Without a stored team, only ID 1001 has a fallback: a fixed lineup from
            // UIClass.NewbieStagePlayer1Team at level 1 with fight 1000. Any other missing team
            // leaves FightList empty.
            if (teamID == 1001)
            {
                int ordor = 1;
                foreach (string item in UIClass.NewbieStagePlayer1Team)
                {
                    PlayerStruct.Fight t_fight = new PlayerStruct.Fight();
                    // Each lineup pet must exist in SystemConfig.PetTable; the cast fails for an
                    // unknown ID.
                    SystemStruct.Pet temPet = (SystemStruct.Pet)SystemConfig.PetTable[item];
                    t_fight.autoPetID = "0";
                    t_fight.atkOrder = ordor.ToString();
                    // The first pet gets atkOrder "1" and leader 1, and the rest count up with
                    // leader 0. Three pets give orders 1, 2 and 3, with only the first as leader.
                    t_fight.isLeader = ordor == 1 ? 1 : 0;
                    t_fight.petID = item;
                    t_fight.petLevel = "1";
                    t_fight.refitParts = new List<PlayerStruct.RefitPart>();
                    t_fight.petFight = 1000;
                    ordor++;
                    PlayerConfig.FightList.Add(t_fight);
                }
            }
        }
    }

    //区服数据
    public static void LoadServerList(JSONArray json)
    {
        SystemConfig.ServerList.Clear();
        foreach (JSONValue item in json)
        {
            // Unlike the row arrays elsewhere, each server is a JSON object read by field name.
            // Servers keep reply order in the list.
            JSONObject temJsonObj = JSONObject.Parse(item.ToString());
            SystemStruct.ServerList temServerList = new SystemStruct.ServerList();
            temServerList.Sid = temJsonObj["sid"].Str;
            temServerList.Index = temJsonObj["index"].Str;
            temServerList.Name = temJsonObj["name"].Str;
            temServerList.Host = temJsonObj["host"].Str;
            temServerList.State = temJsonObj["state"].Str;
            SystemConfig.ServerList.Add(temServerList);
            temJsonObj = null;
        }
        json = null;
    }

    //开始关卡
    public static void LoadStageEntry(JSONObject json, bool directClear = false)
    {
        // Every stage store is cleared and the first-clear flag is set before the error check. An
        // error reply therefore still leaves empty stage data behind.
        SystemConfig.StageArea.Clear();
        SystemConfig.Monster.Clear();
        SystemConfig.StageMonsterAndDropItem.Clear();
        SystemConfig.StageWeatherList.Clear();
        SystemConfig.StageRecordList.Clear();
        // Computed from StageHistory as it stands now, so it is true only when the current stage
        // has no history entry yet.
        UIClass.CurrentStageFirstClear = !PlayerConfig.StageHistory.ContainsKey(UIClass.CurrentStageID);
        UIClass.CurrentStageClearID = string.Empty;
        UIClass.CurrentStageDropItem.Clear();
        if (json.ContainsKey("error") && json.GetNumber("error") > 0)
        {
            return;
        }
        // directClear skips areas, monsters, weather and hid. Area monsters, drops and records are
        // still read, and the drop list is what ClearStageAddRes consumes.
        if (!directClear)
        {
            if (json.ContainsKey("area_list") && json.GetArray("area_list") != null)
            {
                foreach (JSONValue item in json.GetArray("area_list"))
                {
                    JSONArray temJsonArray = JSONArray.Parse(item.ToString());
                    SystemStruct.StageArea temStageArea = new SystemStruct.StageArea();
                    temStageArea.area_pos = temJsonArray[0].Str;
                    temStageArea.is_boss_area = temJsonArray[1].Str;
                    temStageArea.is_init = temJsonArray[2].Str;
                    temStageArea.special_events = temJsonArray[3].Str;
                    temStageArea.res = temJsonArray[4].Str;
                    temStageArea.pet_pos_limit = temJsonArray[5].Str;
                    // Column 6 is parsed only when its text is neither empty nor a quoted empty
                    // JSON string. It is then a nested array whose pairs become string[2] entries.
                    if (!string.IsNullOrEmpty(temJsonArray[6].ToString()) && temJsonArray[6].ToString() != "\"\"")
                    {
                        ArrayList special_event_pos_limitList = new ArrayList();
                        JSONArray spe = JSONArray.Parse(temJsonArray[6].ToString());
                        foreach (JSONValue item2 in spe)
                        {
                            JSONArray ss = JSONArray.Parse(item2.ToString());
                            special_event_pos_limitList.Add(new string[2] { ss[0].Str, ss[1].Str });
                        }
                        temStageArea.special_event_pos_limit = special_event_pos_limitList;
                    }

                    SystemConfig.StageArea.Add(temStageArea);
                    temJsonArray = null;
                }
            }
            if (json.ContainsKey("monster") && json.GetArray("monster") != null)
            {
                foreach (JSONValue item in json.GetArray("monster"))
                {
                    JSONArray temJsonArray = JSONArray.Parse(item.ToString());
                    SystemStruct.Monster temMonster = new SystemStruct.Monster();
                    temMonster.monster_id = temJsonArray[0].Str;
                    temMonster.monster_name = temJsonArray[1].Str;
                    temMonster.monster_type = temJsonArray[2].Str;
                    temMonster.monster_size = temJsonArray[3].Str;
                    temMonster.main_proprety = temJsonArray[4].Str;
                    temMonster.secondery_property = temJsonArray[5].Str;
                    temMonster.move_direction = temJsonArray[6].Str;
                    temMonster.speed_move_drection = temJsonArray[7].Str;
                    temMonster.is_flyer = temJsonArray[8].Str;
                    temMonster.attack_times = temJsonArray[9].Str;
                    temMonster.monster_atk = temJsonArray[10].Str;
                    temMonster.monster_hp = temJsonArray[11].Str;
                    temMonster.monster_defense = temJsonArray[12].Str;
                    temMonster.crit_rate = temJsonArray[13].Str;
                    temMonster.dodge_rate = temJsonArray[14].Str;
                    temMonster.coins_value = temJsonArray[15].Str;
                    temMonster.exp_value = temJsonArray[16].Str;
                    temMonster.monster_ai_id = temJsonArray[17].Str;
                    temMonster.monster_model = temJsonArray[18].Str;
                    temMonster.is_def = temJsonArray[19].Str;
                    // Column 20 follows the same rule as the area's column 6, and each buff is
                    // stored as a plain string.
                    if (!string.IsNullOrEmpty(temJsonArray[20].ToString()) && temJsonArray[20].ToString() != "\"\"")
                    {
                        ArrayList buffList = new ArrayList();
                        JSONArray buffject = JSONArray.Parse(temJsonArray[20].ToString());
                        foreach (JSONValue item2 in buffject)
                        {
                            buffList.Add(item2.Str);
                        }
                        temMonster.self_buffs = buffList;
                    }
                    // Add throws if a monster_id repeats within the reply.
                    SystemConfig.Monster.Add(temMonster.monster_id, temMonster);
                    temJsonArray = null;
                }
            }
        }
        if (json.ContainsKey("area_monster") && json.GetArray("area_monster") != null)
        {
            // Each element of area_monster belongs to one area and is keyed by its index as a
            // string: the first array under "0", the next under "1", and so on.
            for (int i = 0; i < json.GetArray("area_monster").Length; i++)
            {
                JSONArray temArray = JSONArray.Parse(json.GetArray("area_monster")[i].ToString());
                List<SystemStruct.StageAreaMonsterAndDropItem> temList = new List<SystemStruct.StageAreaMonsterAndDropItem>();
                foreach (JSONValue item in temArray)
                {
                    JSONArray temJsonArray = JSONArray.Parse(item.ToString());
                    SystemStruct.StageAreaMonsterAndDropItem temMonster = new SystemStruct.StageAreaMonsterAndDropItem();
                    temMonster.monster_id = temJsonArray[0].Str;
                    temMonster.item_id = temJsonArray[1].Str;
                    temMonster.item_amount = temJsonArray[2].Str;
                    temMonster.monster_pos_limit = temJsonArray[3].Str;
                    temList.Add(temMonster);
                    // Rows with item_id "0" carry no drop. Any other row also adds an [itemID,
                    // amount, star] entry to CurrentStageDropItem. The star is taken from ResTable
                    // only when the resource Type is "1"; otherwise it is "0".
                    if (temJsonArray[1].Str != "0")
                    {
                        string[] tempStr = new string[3];
                        tempStr[0] = temJsonArray[1].Str;
                        tempStr[1] = temJsonArray[2].Str;
                        // The drop item must exist in ResTable; an unknown ID throws here, after
                        // the area's earlier rows were added.
                        SystemStruct.ResourceType temRes = (SystemStruct.ResourceType)SystemConfig.ResTable[temJsonArray[1].Str];
                        if (temRes.Type == "1")
                        {
                            tempStr[2] = temRes.Star;
                        }
                        else
                        {
                            tempStr[2] = "0";
                        }
                        UIClass.CurrentStageDropItem.Add(tempStr);
                    }
                    temJsonArray = null;
                }
                SystemConfig.StageMonsterAndDropItem.Add(i.ToString(), temList);
                temArray = null;
            }
        }
        if (!directClear)
        {
            if (json.ContainsKey("weather") && json.GetArray("weather") != null)
            {
                foreach (JSONValue item in json.GetArray("weather"))
                {
                    SystemConfig.StageWeatherList.Add(item.Str);
                }
            }
            // hid becomes the run's clear ID. Without it, CurrentStageClearID stays empty as set
            // above.
            if (json.ContainsKey("hid") && json.GetString("hid") != null)
            {
                UIClass.CurrentStageClearID = json["hid"].Str;
            }
        }
        if (json.ContainsKey("record") && json.GetArray("record") != null)
        {
            foreach (JSONValue item in json.GetArray("record"))
            {
                // Records use item.Array directly instead of reparsing the text the way the other
                // loops do.
                JSONArray temJsonArray = item.Array;
                SystemStruct.Record temRecordItem = new SystemStruct.Record();
                temRecordItem.record_id = temJsonArray[0].Str;
                temRecordItem.record_type = temJsonArray[1].Str;
                temRecordItem.type_value = temJsonArray[2].Str;
                SystemConfig.StageRecordList.Add(temRecordItem);
                Debug.Log(temRecordItem.record_id + " " + temRecordItem.record_type + " " + temRecordItem.type_value);
            }
        }
        json = null;
    }

    //直接给资源
    public static void ClearStageAddRes()
    {
        // Adds each stage drop gathered by LoadStageEntry straight into UserItemList. Only
        // resource types "9", "2" and "3" are added; the rest are skipped. The drop list is not
        // cleared here, so calling again before the next LoadStageEntry adds the same drops twice.
        if (UIClass.CurrentStageDropItem.Count > 0)
        {
            foreach (string[] item in UIClass.CurrentStageDropItem)
            {
                Debua.TORVEFEN(item[0], item[1]);
                // Every drop ID must exist in ResTable, or this lookup throws.
                string type = ((SystemStruct.ResourceType)SystemConfig.ResTable[item[0]]).Type;
                switch (type)
                {
                    case "9":
                    case "2":
                    case "3":
                        int temInt = 0;
                        // The new amount is the stored amount plus the drop. For example, 5 in
                        // stock and a drop of 3 give "8", and an item not owned yet starts from 0.
                        if (PlayerConfig.UserItemList.ContainsKey(item[0]))
                        {
                            temInt = int.Parse(((PlayerStruct.Item)PlayerConfig.UserItemList[item[0]]).Amount);
                        }
                        PlayerStruct.Item temItem = new PlayerStruct.Item();
                        temItem.ItemID = item[0];
                        temItem.Amount = (int.Parse(item[1]) + temInt).ToString();
                        PlayerConfig.UserItemList[item[0]] = temItem;
                        break;
                    default:
                        break;
                }
            }
        }
    }

    //昵称
    public static void LoadNickname(JSONArray json, int isMale = 1)
    {
        // isMale 1 fills the male list; any other value, not only 0, fills the female list. Only
        // the chosen list is cleared, and the other keeps its names.
        if (isMale == 1)
        {
            SystemConfig.MaleNicknameList.Clear();
            foreach (JSONValue item in json)
            {
                SystemConfig.MaleNicknameList.Add(item.Str);
            }
            json = null;
        }
        else
        {
            SystemConfig.FemaleNicknameList.Clear();
            foreach (JSONValue item in json)
            {
                SystemConfig.FemaleNicknameList.Add(item.Str);
            }
            json = null;
        }
    }

    //宠物数据 主要用于图鉴查找
    public static void LoadPetCount(JSONArray json, bool isPet = false)
    {
        // Without isPet, each element is a plain PetID string appended with no duplicate check.
        // With isPet, elements are full pet rows, and column 1 is added only if it is new. Neither
        // path clears PetCountList, so both add to what LoadPetList left.
        if (!isPet)
        {
            foreach (JSONValue item in json)
            {
                PlayerConfig.PetCountList.Add(item.Str);
            }
        }
        else
        {
            foreach (JSONValue item in json)
            {
                JSONArray temArray = JSONArray.Parse(item.ToString());
                if (!PlayerConfig.PetCountList.Contains(temArray[1].Str))
                {
                    PlayerConfig.PetCountList.Add(temArray[1].Str);
                }
            }
        }
        json = null;
    }


    //战舰模式
    public static void LoadWarship(JSONObject json)
    {
        PlayerConfig.WarshipTable.Clear();
        JSONArray state_unlock = json.GetArray("state_unlock");
        JSONArray position_unlock = json.GetArray("position_unlock");
        JSONArray refit_part = json.GetArray("refit_part");
        if (state_unlock != null)
        {
            foreach (JSONValue item in state_unlock)
            {
                foreach (JSONValue item2 in position_unlock)
                {
                    JSONArray temJSOnArray = JSONArray.Parse(item2.ToString());
                    
                }
            }
        }
    }
}
