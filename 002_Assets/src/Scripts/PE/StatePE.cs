/*
 * Creates the lasting effect for a pet's state from that state's state_fx, using the _boss prefab
 * for a BossType 2 target when it loads.
 */
using UnityEngine;

public class StatePE {
	
	private  iSimple sim = new iSimple();

    public Vector3 deltaPostionPE = new Vector3(0f, 0f, 0f);

	
	public StatePE()
	{
	}
	
	public GameObject create(Pet target , string stateID)
	{
		string fxName = HashCenter.state(stateID).state_fx;

        string PEName = fxName + "_boss";

        UnityEngine.Object bossPrefab = NetworkResources.GetInstance().UIBundle.Load(PEName);

        GameObject stateGO;
        if (target.mAttribute.BossType == 2 && bossPrefab != null)
            stateGO = UnityEngine.Object.Instantiate(bossPrefab as GameObject) as GameObject;
        else
            stateGO = ResourceCenter.create(fxName);
		
		stateGO.name = "statePE";

        Vector3 pos = target.grid.mAttribute.position;
        // Boss targets are offset from their grid by Defines.BossStationOffset.
        if (target.mAttribute.BossType == 2)
            pos = target.grid.mAttribute.position + Defines.BossStationOffset;

		stateGO.transform.localPosition = pos;
		
		sim.removeCompontent<MonoBehaviour>(stateGO.transform);
		
		// Removing PEDestroy stops its Start from destroying the effect after deadTime.
		sim.removeCompontent<PEDestroy>(stateGO.transform);
		
		return stateGO;
	}
}
