/*
 * Creates a skill's visual. A fogged or invisible target gets the invalid skill resource; a
 * skill_fx containing skill or Skill gets a bomb effect at the target grid; any other gets the
 * skill_fx prefab or its _boss variant.
 */
using UnityEngine;


public class SkillPE
{
	public SkillPE ()
	{
	}

	public GameObject create(Pet skiller,Pet beskiller,SkillBack skillback,Grid targetGrid,SystemStruct.SkillProperty skillProperty)
	{
		string fxName = skillProperty.skill_fx;

        if (beskiller != null)
            if (beskiller.isAroundFog || beskiller.mAttribute.isStateInvisible)
            {
                return ResourceCenter.create("invalid skill"); 
            }

        if (fxName.Contains("skill") || fxName.Contains("Skill"))
        {
            return BombEffect.create(targetGrid.transform.localPosition);
        }

        string PEName = fxName + "_boss";

        UnityEngine.Object bossPrefab = NetworkResources.GetInstance().UIBundle.Load(PEName);

        GameObject skillGO;
        // The _boss prefab from UIBundle is used only when the caster has PetType 2 and the prefab
        // loaded.
        if (skiller.mAttribute.PetType == 2 && bossPrefab != null)
            skillGO = UnityEngine.Object.Instantiate(bossPrefab as GameObject) as GameObject;
        else
        skillGO = ResourceCenter.create(fxName);

		skillGO.name = "skill";

        // A self-targeted skill sits on the pet's model; any other sits on the target grid.
        Vector3 center = skiller == beskiller ? beskiller.Model.position : targetGrid.mAttribute.position;

        skillGO.transform.localPosition = center + new Vector3(0f, 0f, 0f);

        return skillGO;
	}
}
