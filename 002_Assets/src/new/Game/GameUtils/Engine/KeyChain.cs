/*
 * Tells whether a key has been seen before for the current user. It remembers each key both in a
 * static dictionary for this run and in PlayerPrefs across runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class KeyChain
{
	private static Dictionary<string,bool> chain = new Dictionary<string, bool> ();

	public static bool hasAppearKey (string key)
	{
		bool appear = false;
		// The key is prefixed with the user id, so each user has a separate set; the first call
		// for a key returns false and later calls return true.
		string ckey = encryption (key);
		if (chain.ContainsKey (ckey)) {
			appear = true;
		} else if (isInKeychain (ckey)) {
			appear = true;
		} else {
			saveKeyChain(ckey);
			appear = false;
		}
		saveKey (ckey);
		return appear;
	}

	static string encryption (string key)
	{
		string result = PlayerConfig.UserBasic.user_id + "_zenvazo_" + key;
		return result;
	}

	static bool isInKeychain (string key)
	{
		if(PlayerPrefs.HasKey(key))	return true;
		return false;
	}

	public static void saveKey(string key){
		if(!chain.ContainsKey(key))
			chain.Add(key,true);
	}

	public static void saveKeyChain(string key){
		PlayerPrefs.SetInt(key,1);
	}
}
