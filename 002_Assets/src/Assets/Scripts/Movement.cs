/*
 * Two seconds after Start, tweens this object to (5, 0, 0) over one second.
 */
using UnityEngine;

public class Movement : GameBase
{
	public Movement()
	{
	}

	void Start()
	{
		this.Invoke( "move", 2.0f );
	}
	
	void move()
	{
		iTween.MoveTo( this.transform.gameObject, new Vector3( 5.0f, 0, 0 ), 1.0f );
	}
}
