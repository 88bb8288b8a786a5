/*
 * Stat weather: effect turns param into a property addition and, one frame later, adds it to every
 * pet from getPets; clearWeather removes that same addition from the pets getPets returns then.
 */
using UnityEngine;
using System.Collections.Generic;

public class Metallics : AbstractWeather {
    
    /// <summary>
    /// Kept so clearWeather removes the exact object effectDelay added.
    /// </summary>
    SystemStruct.PropertyAddition additionalProperty;
    
    
    public override void effect() {
        base.effect();
        additionalProperty = HashCenter.additionalProperty(mAttribute.param.ToString());
        Invoke("effectDelay", Time.deltaTime);
    }
    
    public void effectDelay() {
        List<Pet> pets = GetPetManager().getPets();
        foreach (Pet pet in pets) {
            pet.mAttribute.additionalProperty.Add(additionalProperty);
        }
    }
    
    public override void clearWeather() {
        base.clearWeather();
        List<Pet> pets = GetPetManager().getPets();
        foreach (Pet pet in pets) {
            pet.mAttribute.additionalProperty.Remove(additionalProperty);
        }
    }
}
