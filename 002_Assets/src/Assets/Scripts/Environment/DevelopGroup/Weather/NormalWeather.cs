/*
 * Weather type 0: inherits every base hook unchanged, so it applies no effect and shows no hint.
 */
using UnityEngine;

public class NormalWeather : AbstractWeather {
    
}
