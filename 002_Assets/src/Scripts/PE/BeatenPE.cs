/*
 * Spawns the hit effect on an attack's target. The effect name and start delay come from the last
 * underscore-separated part of the attacker's pet_model, refined by the boss attack index; LGun
 * attackers then override the delay. Delayed effects run through a new PEDelay object, and showPE
 * places the effect near the target and destroys it after 2.5 s.
 */
using UnityEngine;

public class BeatenPE  {

	private const string sword = "fx_008";
	private const string sword_ci = "fx_076";
	private const string gun = "fx_009";
	private const string gun_gsq = "fx_073";
	private const string gun_sd = "fx_075";
	private const string gun_jjq = "fx_086";

    private const string canon = "fx_084";

    private const string wrestle = "fx_011";
    
    /// <summary>
    /// vfxName and both pets are fields because a delayed showPE reads them; calling show again
    /// before it fires replaces them.
    /// </summary>
    private string vfxName;

	private Pet attacker;

	private Pet beAttacker;
	
	public BeatenPE ()
	{
	}

	public void show(Pet _attacker,Pet _beAttacker)
	{
		this.attacker = _attacker;
		this.beAttacker = _beAttacker;

		string mode = attacker.mAttribute.staticAttribute.pet_model;
		string[] mode_sps = mode.Split('_');
		// For a pet_model such as "A_B_GSQ" the type is "GSQ"; a model with no underscore is used
		// whole.
		string type = mode_sps[mode_sps.Length-1];
        vfxName = sword;

        float delay = 0f;

        switch (type)
        {
            case "GSQ":
                vfxName = gun_gsq;
                break;
            case "GSJJQ":
                vfxName = gun_jjq;
                break;
            case "SD":
                vfxName = gun_sd;
                break;
            case "STD":
                if (attacker.isBoss() && attacker.isBossAttacking
                    && attacker.ac.bossAtkIndex == 0)
                {
                    vfxName = sword_ci;
                    delay = 0.4f;
                }
                break;
            case "GSP":
                vfxName = canon;
                delay = 0.30f;
                break;
            case "QT":
                vfxName = wrestle;
                break;
            // GJ uses sword_ci, but a boss attacking with any index other than 1 switches to
            // sword; delays are 0.5 s for index 1 and 0.6 s for 0 or 2.
            case "GJ":
                vfxName = sword_ci;
                if (attacker.isBoss() && attacker.isBossAttacking)
                {
                    if (attacker.ac.bossAtkIndex != 1)
                        vfxName = sword;

                    if (attacker.ac.bossAtkIndex == 1)
                    {
                        delay = 0.5f;
                    }
                    else if (attacker.ac.bossAtkIndex == 2)
                    {
                        delay = 0.6f;
                    }
                    else if (attacker.ac.bossAtkIndex == 0)
                    {
                        delay = 0.6f;
                    }
                }
                break;
            default:
                vfxName = sword;
                break;
        }

        // Replaces any delay set by the switch: 0.7 s for a boss attacking with index 2, 0.2 s
        // otherwise.
        if(attacker.isLGun())
        {
            if (attacker.isBoss() && attacker.isBossAttacking 
                && attacker.ac.bossAtkIndex == 2)
            {
                delay = 0.7f;
            }
            else
                delay = 0.2f;
        }


		if(delay>0.0f)
		{
			GameObject delayGO = new GameObject();
			PEDelay pd = delayGO.AddComponent<PEDelay>();
			pd.showPE(delay,showPE);
		}
		else
		{
			showPE();
		}
	}

	private void showPE()
	{
		GameObject go = ResourceCenter.create(this.vfxName);
		
		if( this.beAttacker == null)
			return ;
		
		if( this.beAttacker.transform == null )
			return ;
		
		// Lerp at 0.1 puts the effect a tenth of the way from the target toward the camera.
		Vector3 centerPosition = Vector3.Lerp(this.beAttacker.transform.localPosition, Camera.main.transform.position, 0.1f);
		
		go.transform.localPosition = centerPosition;
		go.name = "beatenEffect";
		
		go.AddComponent<DestroySelf>().delTime = 2.5f;	
	}
}
