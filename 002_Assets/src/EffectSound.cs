/*
 * Plays one delayed fight sound: play starts a coroutine that waits delay seconds of scaled time,
 * calls MusicCtrl.PlayFightEffect, then destroys the GameObject it sits on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectSound : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
    public void play(float delay, string soundName)
    {
        StartCoroutine(playSnd(delay, soundName));
    }
    IEnumerator playSnd(float delay, string soundName)
    {
        yield return new WaitForSeconds(delay);
        MusicCtrl.PlayFightEffect(soundName);
        Destroy(this.gameObject);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
