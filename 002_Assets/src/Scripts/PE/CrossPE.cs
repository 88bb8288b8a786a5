/*
 * Spawns a cross effect between two pets, after the given delay through a PEDelay object, or at
 * once when delay is zero or less.
 */
using UnityEngine;

public class CrossPE : MonoBehaviour {
	
	private Pet attacker;
	
	private Pet beAttacker;
	
	private string vfxName = "fx_088";
	
	public void show(Pet _attacker,Pet _beAttacker,float delay)
	{
		this.attacker = _attacker;
		this.beAttacker = _beAttacker;

        if (delay > 0.0f)
        {
            GameObject delayGO = new GameObject();
            PEDelay pd = delayGO.AddComponent<PEDelay>();
            pd.showPE(delay, this.showPE);
        }
        else
        {
		    this.showPE();
        }
	}

	private void showPE()
	{
		GameObject go = ResourceCenter.create(this.vfxName);
		
		// Placed a tenth of the way from the target toward the attacker, turned to face the
		// target, and destroyed after 2.5 s.
		Vector3 centerPosition = Vector3.Lerp(this.beAttacker.transform.localPosition, this.attacker.transform.localPosition, 0.1f);
		
		go.transform.localPosition = centerPosition;
		
		go.transform.LookAt(this.beAttacker.transform.position);
		
		go.name = "crossEffect";
		
		go.AddComponent<DestroySelf>().delTime = 2.5f;	
	}
}
