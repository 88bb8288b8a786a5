/*
 * Collects per-battle counters (maxCombo, skillTimes, doubleClickTimes) on a lazily created shared
 * instance, and save sends the battle to the server. In PVE mode it uploads the Video text whether
 * or not the battle was won. In normal stage battles it uploads only on a win that beats at least
 * one stage record, and it packs the team, refit parts and counters into a form string. upload
 * runs as a coroutine on MusicController and hands the reply to HttpClass along with a retry
 * closure.
 */
using System.Collections;
using System.Collections.Generic;

// 战斗记录：这场战斗的最大连击、放技能和双击的次数；战斗结束时(save)把录像交给服务器：
// 关卡打赢了，破了关卡的记录（首次通关、最低战力通关、最少回合通关，见SystemConfig.StageRecordList）就上传这场的录像；
// 天地会（PVE）打完上传录像，供对战记录里回放
public class Recorder
{
	private static Recorder m_instance;

	public static Recorder instance
	{
		get
		{
			if (m_instance == null)
				m_instance = new Recorder();
			return m_instance;
		}
		set
		{
			m_instance = value;
		}
	}

	private int m_maxCombo;

	// 一次攻击的连击数，记最大的
	public int maxCombo
	{
		get
		{
			return m_maxCombo;
		}
		set
		{
			// Only larger values are stored, so assigning a smaller combo is ignored; setting 5
			// and then 3 leaves 5.
			if (value > m_maxCombo)
				m_maxCombo = value;
		}
	}

	public int skillTimes;

	public int doubleClickTimes;

	public void save(bool win)
	{
		if (GameController.instance.FightMode == EFightMode.PVE)
		{
			MusicController.Instance.StartCoroutine(upload(BasicConfig.PveApi + "/recordsave",
				"userid=" + PlayerConfig.UserID + "&pveid=" + PVE.pveID + "&video=" + Video.instance.text));
			return;
		}
		if (GameController.instance.FightMode != EFightMode.NORMAL || UIClass.GameMethod != SystemStruct.GameMethod.Stage || !win)
			return;

		int power = 0;
		foreach (PlayerStruct.Fight fight in PlayerConfig.FightList)
		{
			power += fight.petFight;
		}
		// One is added to RoundCount before it is compared against the record and sent as round.
		int round = ApplicationBase.GetPetManager().RoundCount + 1;
		string types = string.Empty;
		// Type 1 passes zero with lessIsBetter false, so it counts as new only when no type-1
		// record exists yet.
		if (isNewRecord("1", 0, false))
			types += "1,";
		if (isNewRecord("2", power, true))
			types += "2,";
		if (isNewRecord("3", round, true))
			types += "3,";
		if (types == string.Empty)
			return;

		string postString = "userid=" + PlayerConfig.UserID + "&stageid=" + UIClass.CurrentStageID + "&types=" + types.TrimEnd(',')
			+ "&power=" + power + "&round=" + round + "&combo=" + maxCombo + "&skill=" + skillTimes + "&dbclick=" + doubleClickTimes
			+ "&team=" + teamText() + "&refit=" + refitText() + "&video=" + Video.instance.text;
		MusicController.Instance.StartCoroutine(upload(BasicConfig.ClientStageApi + "/recordsave", postString));
	}

	// 这一类记录还没有，或者这场的值比记录小
	private bool isNewRecord(string type, int value, bool lessIsBetter)
	{
		foreach (SystemStruct.Record record in SystemConfig.StageRecordList)
		{
			if (record.record_type == type)
			{
				// The first matching record decides the result; with lessIsBetter, power 900
				// against a stored 1000 is new, but 1000 is not.
				return lessIsBetter && value < int.Parse(record.type_value);
			}
		}
		// When no record of this type is stored, any value counts as a record.
		return true;
	}

	// 出战的队伍："宠物自增ID,宠物ID,等级,出手顺序,是否队长,战力,攻击加成,生命加成"，用";"隔开
	private string teamText()
	{
		List<string> pets = new List<string>();
		foreach (PlayerStruct.Fight fight in PlayerConfig.FightList)
		{
			pets.Add(fight.autoPetID + "," + fight.petID + "," + fight.petLevel + "," + fight.atkOrder + "," + fight.isLeader + ","
				+ fight.petFight + "," + fight.atkAdd + "," + fight.hpAdd);
		}
		return string.Join(";", pets.ToArray());
	}

	// 出战宠物的改装件："宠物自增ID,改装件自增ID,改装件ID"，用";"隔开
	private string refitText()
	{
		List<string> parts = new List<string>();
		foreach (PlayerStruct.Fight fight in PlayerConfig.FightList)
		{
			foreach (PlayerStruct.RefitPart part in fight.refitParts)
			{
				parts.Add(fight.autoPetID + "," + part.AutoPartID + "," + part.PartID);
			}
		}
		return string.Join(";", parts.ToArray());
	}

	private IEnumerator upload(string url, string postString)
	{
		string[] httpString = HttpClass.FilterPostString(url, postString, false);
		string requestString = string.Empty;
		yield return MusicController.Instance.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) => {
			requestString = value;
		}, httpString[1], false));
		Debua.TORVEFEN(requestString);
		// The retry delegate rebuilds the same coroutine with the same url and form string.
		HttpClass.WebReturnDelegate(requestString, Resend.Of(() => upload(url, postString)), "send");
	}
}
