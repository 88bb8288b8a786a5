/*
 * Shows an HP label that follows a pet: while openTest is true, Start creates the label and Update
 * rewrites its text only when HP changes and moves it every frame. With openTest false, blood
 * stays null, and release, invisible and visible then do nothing because each checks it first.
 */
using UnityEngine;

public class BloodValue : GameBase
{
	private UILabel blood;
	private Pet pet;
	private int preBlood = 0;
    private bool openTest = false;

	public BloodValue()
	{
	}

	void Start()
	{
        if (!openTest)
        {
            return;
        }
		blood = Label.create( "0" );
		// The label sits 0.992 units toward negative z from the pet, converted into NGUI
		// coordinates.
		blood.transform.localPosition =  Physics3D.worldToNGUI( this.transform.localPosition  - new Vector3( 0, 0, 0.992f ) );
		pet = this.GetComponent< Pet >();
		preBlood = pet.mAttribute.HP;
		blood.text = preBlood.ToString();
		blood.transform.localScale = Vector3.one * 0.5f;
		blood.transform.localScale = Vector3.one * 0.0001f;
	}
	
	void Update()
	{
        if (!openTest)
        {
            return;
        }
		if( preBlood != pet.mAttribute.HP )
		{
			preBlood = pet.mAttribute.HP;
			blood.text = preBlood.ToString();
		}
		blood.transform.localPosition = Physics3D.worldToNGUI( this.transform.localPosition - new Vector3( 0, 0, 0.992f ) );
	}

	public void release()
	{
		if( blood )
		{
			sim.release(blood.transform);
		}
	}
	
	public void invisible()
	{
		if( blood )
		{
			blood.transform.localScale = Vector3.one * 0.001f;
		}
	}
	
	public void visible()
	{
		if( blood )
		{
			blood.transform.localScale = Vector3.one * 0.75f;
		}
	}
}
