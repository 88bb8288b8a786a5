/*
 * Shows a death explosion 2 s after show, but none during data synchronization, using the boss
 * variant for bosses; DeathSoundScript plays a bomb sound 0.1 s after the effect starts.
 */
using UnityEngine;

public class DeathPE
{
    private Vector3 pos = Vector3.one;
	
	private Pet pet;
	
	public DeathPE()
	{
	}

	public void show(Pet _pet)
	{
        if (GameController.instance.isDataSynchroning)
            return;

		this.pet = _pet;

        // The position is captured now, so the effect appears where the pet stood.
        pos = _pet.transform.position;

		GameObject delayGo = new GameObject();
		
		PEDelay pd = delayGo.AddComponent<PEDelay>();
		
		pd.showPE(2.0f,showPE);
	}

	private void showPE()
	{
        string PEname = pet.isBoss() ? "fx_082_BOSS" : "fx_082";
		GameObject go = ResourceCenter.create(PEname,"death");

        go.transform.position = pos;
		
		GameObject temp = go;
		
		UnityEngine.Object.Destroy(temp , 2.0f);

        go.AddComponent<DeathSoundScript>();
	}
}

public class DeathSoundScript : GameBase
{

    void Start()
    {
        Invoke("playSound", 0.1f);
    }

    void playSound()
    {
        FightSound.GetInstance().bombSound();
    }
}
