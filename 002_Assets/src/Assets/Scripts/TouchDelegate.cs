using UnityEngine;


/// <summary>
/// Base handler that records the last press, move and release positions for subclasses; doubleClick
/// also writes the release position, and TouchDispatcher calls these only for handlers under the
/// touch.
/// </summary>
public class TouchDelegate : EngineSimplify
{
	protected Vector3  touchposStart,touchposMove,touchposEnd;
	public TouchDelegate()
    {		
    }
	public virtual void touchBegan( Vector3 touchpos )
	{
		touchposStart = touchpos;
	}
	
	public virtual void touchMoved( Vector3 touchpos )
	{
		touchposMove = touchpos;
	}
	
	public virtual void touchEnded( Vector3 touchpos )
	{
		touchposEnd = touchpos;
	}
	
	public virtual void doubleClick( Vector3 touchpos )
	{	
		touchposEnd = touchpos;
	}

}
