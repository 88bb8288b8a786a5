/*
 * Adds nothing; the type and param fields the weathers read come from EnvironmentAttribute.
 */
using UnityEngine;

public class WeatherAttribute : EnvironmentAttribute{
    
    
}
