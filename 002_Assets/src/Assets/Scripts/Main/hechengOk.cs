/*
 * A one-button popup that destroys itself when the quit button is clicked.
 */
using UnityEngine;

public class hechengOk : MonoBehaviour 
{
	public UIEventListener Btn_quit;

	void Start () 
	{
		Btn_quit.onClick = (UIEventListener.VoidDelegate)Quit;
	}

	private void Quit(GameObject go)
	{
		Destroy(gameObject);
	}
}
