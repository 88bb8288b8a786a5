/*
 * Runs a timed set of effects on a model. Start queues the background sound for 0.1 s later.
 * playEffects stores the model and starts coroutines that show each effect after its startTime,
 * parent it under a same-named child of the model, spawn its sounds and hide it after endTime.
 * Each slow entry sets Time.timeScale at begin and resets it at end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class EffectsManager : MonoBehaviour
{
    private GameObject _petModel;
    public bool showTime = false;
    public List<Transform> EffectsList;
    public List<SlowEffectProp> SlowEffectsList;

    [Serializable]
    public class SoundProp
    {
        public string soundName;
        public float delay;
    }

    public string backSoundName;

    [Serializable]
    public class SlowEffectProp
    {
        public float begin;
        public float end;
        public float scale;
    }


    // Use this for initialization
    void Start()
    {
        Invoke("playBackSounds", 0.1f);
    }

    void playBackSounds()
    {
        if (backSoundName != string.Empty)
        {

            MusicController.Instance.Play(backSoundName);
        }
    }

    public void playEffects(GameObject model)
    {

        _petModel = model;
        foreach (Transform ts in EffectsList)
        {
            // A negative startTime skips the effect, its sounds and its end timer.
            if (ts.GetComponent<EffectPlay>().startTime >= 0)
            {
                StartCoroutine(playEffect(ts));
                // Both timers start now, so endTime counts from this call: a startTime of 1 and an
                // endTime of 3 show the effect from 1 s to 3 s.
                if (ts.GetComponent<EffectPlay>().endTime > 0)
                {
                    StartCoroutine(endEffect(ts));
                }
            }

        }
        foreach (SlowEffectProp efc in SlowEffectsList)
        {
            StartCoroutine(playSlowEffect(efc));
            if (efc.end > 0)
            {
                StartCoroutine(endSlowEffect(efc));
            }
        }
    }

    IEnumerator playSlowEffect(SlowEffectProp slowEffect)
    {
        yield return new WaitForSeconds(slowEffect.begin);
        // The scale is relative to UIClass.TimeScale: 0.5 with a base of 2 gives 1. WaitForSeconds
        // runs on scaled time, so this also stretches every pending delay here.
        Time.timeScale = slowEffect.scale * UIClass.TimeScale;
    }
    IEnumerator endSlowEffect(SlowEffectProp slowEffect)
    {
        yield return new WaitForSeconds(slowEffect.end);
        Time.timeScale = UIClass.TimeScale;
    }

    IEnumerator playEffect(Transform ts)
    {

        yield return new WaitForSeconds(ts.GetComponent<EffectPlay>().startTime);
        setEffectPos(ts, ts.GetComponent<EffectPlay>().posName);
        ts.gameObject.SetActive(true);
        StartCoroutine(playEffectSound(ts));
    }

    IEnumerator playEffectSound(Transform ts)
    {
        List<SoundProp> soundList = ts.GetComponent<EffectPlay>().sndList;
        if (soundList.Count > 0)
        {
            if (ts.GetComponent<EffectPlay>().soundDelay > 0)
            {
                
                // soundDelay is waited once before all sounds; each sound then adds its own delay
                // inside its EffectSound.
                yield return new WaitForSeconds(ts.GetComponent<EffectPlay>().soundDelay);
            }
            foreach (SoundProp sound in soundList)
            {
                // Each sound gets its own object, which EffectSound destroys after playing.
                GameObject soundPlayObj = new GameObject();
                soundPlayObj.AddComponent<EffectSound>().play(sound.delay, sound.soundName);
            }
        }
    }

    IEnumerator endEffect(Transform ts)
    {

        yield return new WaitForSeconds(ts.GetComponent<EffectPlay>().endTime);
        ts.gameObject.SetActive(false);
    }

    void setEffectPos(Transform ts, string posName)
    {
        if (posName != string.Empty)
        {
            // The search includes the model root itself; the first matching name wins, and the
            // effect keeps its world position when reparented.
            foreach (Transform tstemp in _petModel.GetComponentsInChildren<Transform>())
            {
                if (tstemp.name == posName)
                {
                    ts.parent = tstemp;
                    break;
                }
            }
        }
    }
    
    public void playEffectsSound(List<Transform> soundList)
    {
        foreach (Transform ts in soundList)
        {
            StartCoroutine(playEffectSound(ts));
        }
    }
}
