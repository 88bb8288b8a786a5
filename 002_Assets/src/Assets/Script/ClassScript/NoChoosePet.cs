using UnityEngine;

/*
 * No Choose Pet Controllers
 */

public class NoChoosePet : MonoBehaviour {

	public UIEventListener BtnQuit;


	// Use this for initialization
	void Start () {
		BtnQuit.onClick = Quit;
	}

	/// <summary>
	/// Destroys this popup's own object; the clicked object passed in is ignored.
	/// </summary>
	void Quit(GameObject go){
		Destroy (gameObject);
	}
}
