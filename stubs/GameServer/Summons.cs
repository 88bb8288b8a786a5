// Stand-in for the game's server: the monsters that a stage's monsters summon with their skills. The client looks a
// summoned monster up in the stage entry's monster rows (SummonPetSkill -> Converter.getMonsterInfo -> HashCenter.monster,
// filled by LoadData.LoadStageEntry only), so clientstage/entry (StageRoutes) answers those rows too.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	static class Summons
	{
		/// <summary>Adds to the entry's monster rows those of the monsters they summon, and of those the summoned summon:
		/// a monster's skills are its Monsterskill rows and the skills its AI's Monsterevent rows name; a skill summons
		/// with skill_effect 2 (a pet) or 3 (a guardian), effect_param_1 the monster (the client's SkillValue).</summary>
		public static void AddSummoned(Server s, JsonArray monsters)
		{
			JsonNode tables = s.Seed.Root["tables"];
			var skills = new Dictionary<string, JsonNode>();
			foreach (JsonNode row in (JsonArray)tables["Skill"])
			{
				skills[(string)row[0]] = row;
			}
			for (int i = 0; i < monsters.Count; i++)
			{
				string id = (string)monsters[i][0], ai = (string)monsters[i][17];
				var used = new List<string>();
				foreach (JsonNode row in (JsonArray)tables["Monsterskill"])
				{
					if ((string)row[0] == id) used.Add((string)row[1]);
				}
				foreach (JsonNode row in (JsonArray)tables["Monsterevent"])
				{
					if ((string)row[0] == ai) used.Add((string)row[5]);
				}
				foreach (string skill in used)
				{
					JsonNode row;
					if (!skills.TryGetValue(skill, out row) || ((string)row[15] != "2" && (string)row[15] != "3")) continue;
					string summoned = (string)row[16];
					bool known = false;
					foreach (JsonNode m in monsters) known |= (string)m[0] == summoned;
					if (known) continue;
					foreach (JsonNode m in (JsonArray)s.Seed.Root["monsters"])
					{
						if ((string)m[0] == summoned) monsters.Add(m.DeepClone());
					}
				}
			}
		}
	}
}
