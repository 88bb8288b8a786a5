/*
 * Activates only the tag at one-based position memberOrder and hides the rest; zero or an
 * out-of-range order hides every tag.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStations : MonoBehaviour {

	//各站位标
	public List<GameObject> StationsTag;

	public void SetCurrentMemberStations(int memberOrder){
		for(int i=0;i<StationsTag.Count;i++){
			if(i+1==memberOrder){
				if(StationsTag[i].gameObject!=null){
				StationsTag[i].gameObject.SetActive(true);
				}
			}else{
				if(StationsTag[i].gameObject!=null){
				StationsTag[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
