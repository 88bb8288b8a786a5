/*
 * Animates a pet's HP bar through UV offsets on an "HPValue" material. Damage reported by Anim
 * within one frame is summed. FrameAnim then fixes the starting HP, and 0.25 seconds later
 * uvanimation slides the bar from that HP fraction down by the damage fraction over 0.75 seconds.
 */
using UnityEngine;

public class HPAnimation : UVOffsetAnimation {

    private Pet pet;
	private float damage;
	private float hp;
	private float frameDamage;
	
	private float previousHP;
    
    void Start()
    {   
	    renderer.material = ResourceCenter.createMaterial("HPValue");
		renderer.material.SetColor("_Color", new Color(0,0,0,0.5f));
		renderer.material.SetColor("_ADDColor", new Color(1,1,1,1));
		
		renderer.material.SetFloat("_Percent", 0.2f);
		
		renderer.material.SetFloat("_RangeStart", 1);
        renderer.material.SetFloat("_RangeFinal", 1);
	}
	
	public void Anim(Pet p ,float damageValue, float previousHp = 0)
	{
		if(previousHp!=0 && previousHP==0){
			previousHP = previousHp;
		}
		
		pet = p;
		frameDamage += damageValue;
		// Restarting the one-frame delay on each call batches hits: two calls of 30 in the same
		// frame give one animation for 60.
		CancelInvoke("FrameAnim");
		Invoke("FrameAnim",Time.deltaTime);
	}
	
	
	void FrameAnim()
	{
		damage = frameDamage;
		// Without a given previous HP, the start HP is rebuilt as current HP plus the batched
		// damage, so 40 left after 60 damage gives 100.
		if(previousHP==0)
			hp = pet.mAttribute.HP + damage;
		else
			hp = previousHP;
		
		previousHP = 0;
		frameDamage = 0;
		Invoke("uvanimation",0.25f);
	}
	
	
	void uvanimation()
	{
		float presentage = hp/pet.mAttribute.MaxHP;
		
		float detaHp = damage/pet.mAttribute.MaxHP;
		float fromHp = presentage - detaHp;
		// Clamped at empty. With 100 HP of 200 and 60 damage, the bar goes from 0.5 to 0.2.
		if(fromHp <0)
		{
			fromHp = 0;
		} 
		float duration = 15/20f;
		startUVOffsetAnimation(presentage,fromHp,duration,transform);
		
	}
	
	
}
