/*
 * Base for every weather kind: WeatherController assigns mAttribute, then calls show and effect,
 * and later updateWeather, clearWeather, hintWeather or release. The hooks are empty here, so each
 * subclass overrides only the ones it needs.
 */
using UnityEngine;

public class AbstractWeather : Environment {
    /// <summary>
    /// 天气属性
    /// </summary>
    public WeatherAttribute mAttribute = new WeatherAttribute();
    
    public virtual void show() {
        
    }
    
    public virtual void effect() {
        
    }
    
    public virtual void effectEachRoundStart() {
        
    }
    
    public virtual void updateWeather() {
    
    }
    
    public virtual void clearWeather() {
    
    }
    
    
    public virtual void hintWeather() {
        EHintType type = EHintType.None;
        // Type 3 (Lightning) and type 2 (Fog) get an appearance hint; any other type shows none.
        if(mAttribute.type == 3) {
            type = EHintType.AppearLightning;
        }else if(mAttribute.type == 2){
            type = EHintType.AppearFog;
        }
        if(type != EHintType.None){
            new EnvironmentHintState().Enter(type);
        }
    }
    
    public virtual void release() {
        MemoryManager.release(gameObject);
    }
    
}
