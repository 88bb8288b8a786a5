using UnityEngine;

/// <summary>
/// Only holds a sprite reference; Start and Update do nothing.
/// </summary>
public class CHangeXIaBiao : MonoBehaviour
{
				public UISprite XiaBiao;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
