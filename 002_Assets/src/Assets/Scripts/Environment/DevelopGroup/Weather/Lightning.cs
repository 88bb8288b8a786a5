/*
 * Lightning weather: at each round start it damages every pet, plays bomb effects 0.2 s later and
 * reports completion to the pet manager after 1.8 s.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 每回合落下闪电，对敌我双方精灵造成伤害。
/// </summary>
public class Lightning : AbstractWeather {
    const float bombDelay = 0.2f;
    
    public override void effectEachRoundStart() {
        base.effectEachRoundStart();
        List<Pet> pets = GetPetManager().getAll();
        foreach(Pet pet in pets) {
            // Damage is param thousandths of max HP, truncated, minimum 1: param 50 with MaxHP
            // 1000 gives 50; param 1 with MaxHP 500 gives 0, raised to 1.
            int value = (int)((float)mAttribute.param * 0.001f * pet.mAttribute.MaxHP);
            if (value == 0) {
                value++;
            }
            pet.SetDamage(value, null);
            pet.beAttackedAction(false, null);
        }
        Invoke("bomb", bombDelay);
        Invoke("callback", 1.8f);
    }
    
    void callback() {
        GetPetManager().weatherFinishCallback(this);
    }
    
    void bomb() {
        foreach(Pet p in GetPetManager().getAll()) {
            BombEffect.create(p.transform.localPosition);    
        }
    }
}
