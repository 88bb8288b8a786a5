/*
 * Spawns the huzhao break effect at the target's model, using the _BOSS variant for BossType 2,
 * and destroys it after 1 s; a null pet or transform does nothing.
 */
using UnityEngine;

public class HuzhaoBreakPE : MonoBehaviour
{
	
	private const string destroy = "fx_090";
	
	public void show(Pet _beAttacker)
	{
		if( _beAttacker == null)
			return ;
		
		if( _beAttacker.transform == null )
			return ;

        string PEName = destroy;
        if (_beAttacker.mAttribute.BossType == 2)
            PEName = "fx_090_BOSS";

        GameObject go = ResourceCenter.create(PEName);

        Vector3 centerPosition = _beAttacker.Model.position;
		
		go.transform.localPosition = centerPosition;
		
		go.name = "huzhaoBreakPE";
		
		go.AddComponent<DestroySelf>().delTime = 1.0f;	
	}
}
