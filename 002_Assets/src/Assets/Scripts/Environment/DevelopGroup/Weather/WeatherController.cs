/*
 * Tracks a single current weather: createWeather builds it from the attribute's type, and the
 * other methods forward to it while it exists. Removing clears the weather's effects before
 * destroying its object, while release goes through the weather's own release instead.
 */
using UnityEngine;

public class WeatherController {
    
    private AbstractWeather mWeather;
    
    bool hasHint = false;
    
    public WeatherController() {
    }
    
    /// <summary>
    /// Loads the prefab listed for the type in WeatherTable, then adds the matching component: 0
    /// normal, 1 Metallics, 2 Fog, 3 Lightning. The attribute is set before show and effect because
    /// those read it.
    /// </summary>
    public AbstractWeather createWeather( WeatherAttribute at) {
        AbstractWeather result = null;
        GameObject go = ResourceCenter.create(WeatherTable.resources[at.type], "weather");
        switch(at.type) {
            case 0 :
                result = go.AddComponent<NormalWeather>();
                break;
            case 3 :
                result = go.AddComponent<Lightning>();
                break;
            case 1 :
                result = go.AddComponent<Metallics>();
                break;
            case 2 :
                result = go.AddComponent<Fog>();
                break;
        }
        mWeather = result;
        result.mAttribute = at;
        result.show();
        result.effect();
        return result;
    }
    
    public void updateWeather() {
        if (mWeather != null) {
            mWeather.updateWeather();
        }
    }
    
    public void removeWeather() {
        if (mWeather != null) {
            mWeather.clearWeather();
            mWeather.gameObject.AddComponent<DestroySelf>().delTime = 0;
            mWeather = null;
        }
    }
    
    public void weatherAppearHint() {
        // The hint shows at most once per controller; hasHint is never reset.
        if (hasHint) {
            return;
        }
        hasHint = true;
        if (mWeather != null) {
            mWeather.hintWeather();
        }
    }
    
    public void release() {
        if (mWeather != null) {
            mWeather.release();
        }
        mWeather = null;
    }
}
