/*
 * Plays one-shot sound effects through NGUI from static methods, keeping the last returned
 * AudioSource so StopEffect can halt it. Effects are skipped when UIClass.AudioActive is not 1.
 */
using UnityEngine;
using System.Collections.Generic;
public class MusicCtrl : MonoBehaviour {

    /// <summary>
    /// Source returned by the most recent NGUITools.PlaySound; StopEffect stops it and clears it.
    /// </summary>
    public static AudioSource source;

    public static AudioClip audio=null;
    public static void PlayEffect(string type) 
    {
        if (UIClass.AudioActive == 1)
        {
            switch (type)
            {
                case "button":
                    if (Application.loadedLevelName == "Login")
                    {
                        audio = Resources.Load("001") as AudioClip;
                    }
                    else
                    {
                        audio = NetworkResources.GetInstance().MusicBundle.Load("001") as AudioClip;
                    }                    
                    break;
                case "BossRound":
                    audio =  NetworkResources.GetInstance().MusicBundle.Load("014") as AudioClip;
                    break;
                case "FightWin":
                    audio =  NetworkResources.GetInstance().MusicBundle.Load("021") as AudioClip;
                    break;
                case "FightFail":
                    audio = NetworkResources.GetInstance().MusicBundle.Load("022") as AudioClip;
                    break;
				case "OpenMap":
					audio = NetworkResources.GetInstance().MusicBundle.Load("003") as AudioClip;
                    break;
                case "MoveDisplay":
                    audio = NetworkResources.GetInstance().MusicBundle.Load("014") as AudioClip;
                    break;
                default:
                    audio = null;
                    break;
            }
            source = NGUITools.PlaySound(audio);
        }
        else {
            audio = null;
        }
    }
    public static void PlayFightEffect(string name){
        // Loads the clip by its bundle name; when audio is off, it passes null to PlaySound.
        if (UIClass.AudioActive == 1)
        {
            audio = NetworkResources.GetInstance().MusicBundle.Load(name) as AudioClip;
        }
        else
        {
            audio = null;
        }
        source = NGUITools.PlaySound(audio);
    }
    
    public static void StopEffect(){
        if (source != null)
        {
            source.Stop();
            source = null;
        }
    }
	static Dictionary<string,int> iv; 
}
