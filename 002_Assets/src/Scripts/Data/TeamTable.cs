/*
 * Keys returns a new list sorted by CompareKeys, and Values walks that list, so both share one
 * order. Enumerating the table itself is not overridden and still follows hash order.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 玩家阵容表（PlayerConfig.UserPetTeamList）：TeamID => List&lt;PlayerStruct.PetTeam&gt;。
/// 队伍界面按 Keys 的先后取第 n 个队伍（UIPetTeamControlls、PveTeamChangeControlls 的 PetTeamKeys[n-1]），
/// 所以 Keys、Values 按队伍号从小到大给出（Hashtable 自己的顺序随字符串哈希而变）。
/// </summary>
public class TeamTable : Hashtable
{
	public override ICollection Keys
	{
		get
		{
			List<object> keys = new List<object>();
			foreach (object k in base.Keys)
			{
				keys.Add(k);
			}
			keys.Sort(CompareKeys);
			return keys;
		}
	}

	public override ICollection Values
	{
		get
		{
			List<object> values = new List<object>();
			foreach (object k in Keys)
			{
				values.Add(this[k]);
			}
			return values;
		}
	}

	static int CompareKeys(object x, object y)
	{
		int a, b;
		if (int.TryParse(x.ToString(), out a) && int.TryParse(y.ToString(), out b))
		{
			return a.CompareTo(b);
		}
		// Numeric keys sort as numbers: 1, 2, 10. If either key is not numeric, ordinal order
		// applies, which gives 1, 10, 2.
		return string.CompareOrdinal(x.ToString(), y.ToString());
	}
}
