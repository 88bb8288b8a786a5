using UnityEngine;
using System.Collections.Generic;

public class EffectPlay : MonoBehaviour {
    /// <summary>
    /// EffectsManager skips the effect when startTime is negative and never hides it when endTime
    /// is 0 or less.
    /// </summary>
    public string effctName = string.Empty;
    public float startTime;
    public float endTime;
    public string posName;
    public List<EffectsManager.SoundProp> sndList;
    public float soundDelay = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
