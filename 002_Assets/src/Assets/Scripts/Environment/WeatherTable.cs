/*
 * Prefab names indexed by weather type, read by WeatherController.createWeather.
 */
using System;

public class WeatherTable
{
    public static string[] resources = {
        String.Empty,
        "fx_062",
        "Fog_Hide",
        "fx_063"
    };
    
    public WeatherTable()
    {
    }
    
}
