/*
 * Holds the number label, the icon and the marker object for one catalogue entry.
 */
using UnityEngine;

public class UIPetIconOnly : MonoBehaviour{
	public UILabel PetNums;

	public UIPetIcon PetIcon;

	public GameObject IsEverHavePets;
	void Start () {
	
	}

	void ShowPetList(){
	}
}
