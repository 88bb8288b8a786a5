using UnityEngine;

/// <summary>
/// Only the icon and count references live here; there is no behaviour.
/// </summary>
public class ItemDetail : MonoBehaviour {
	public UISprite ItemIcon;
	public UILabel ItemNum;
	// Use this for initialization
	void Start () {
	
	}

}
