/*
 * Static helpers that move, scale or rotate a Transform by adding NGUI tween components. Each call
 * first destroys any existing tween of the same kind on the object, then adds a fresh one with
 * from, to, duration and a finish callback name. The callback message goes to the given receiver,
 * or to the tweened object itself when none is given. The distance-based create overload derives
 * its duration from a fixed speed.
 */
using UnityEngine;

public class Animation3D     
{   
	/// <summary>
	/// Units per second, used only by the distance-based create overload.
	/// </summary>
	private const float speed = 5f;

	public static void create(Transform ts,Vector3 fromPos,Vector3 toPos,string callback =null,bool ignoreTimeScale  = true)
	{
		// Duration is distance divided by speed, so moving 10 units takes 2 seconds.
		float duration = Vector3.Distance(fromPos,toPos)/speed;
		
		// Equal endpoints would give a zero duration, so 0.5 seconds is used instead.
		if(fromPos==toPos){
			duration = 0.5f;
		}
			
		 tween_position(ts,fromPos,toPos,duration,callback,null,ignoreTimeScale);
	}
	
	public static void create(Transform ts,Vector3 fromPos,Vector3 toPos,float duration,string callback =null,GameObject eventReceiver = null,bool ignoreTimeScale  = true)
	{
		tween_position(ts,fromPos,toPos,duration,callback,eventReceiver,ignoreTimeScale);
	}
	
	public static void scale(Transform ts,Vector3 fromscale,Vector3 toscale,float duration,string callback,GameObject eventReceiver = null)
	{
		tween_scale(ts,fromscale,toscale,duration,callback,eventReceiver);
	}
	
	public static void rotate(Transform ts,Vector3 fromRotation,Vector3 toRotation,float duration,string callback,GameObject eventReceiver = null)
	{
		 tween_rotation(ts,fromRotation,toRotation,duration,callback,eventReceiver);
	}
	
	
	static void tween_position(Transform ts,Vector3 frompos,Vector3 topos,float duration,string callback,GameObject eventReceiver = null,bool ignoreTimeScale=true)
	{
		// Removing earlier position tweens stops two of them from driving the same transform at
		// once.
		TweenPosition[] ts1s = ts.GetComponents<TweenPosition>();
		foreach(TweenPosition p in ts1s)
		{			
			NGUITools.Destroy( p);
		}
		ts1s = null;
		
		TweenPosition tp = ts.gameObject.AddComponent<TweenPosition>();
		tp.from = frompos;
		tp.to = topos;
		tp.duration = duration;
		tp.eventReceiver = (eventReceiver==null)?ts.gameObject:eventReceiver;
		// Name of the method the tween calls on the receiver when it ends; null means no callback.
		tp.callWhenFinished = callback;
		tp.ignoreTimeScale = ignoreTimeScale;
		
	}
	
	static void tween_scale(Transform ts,Vector3 fromscale,Vector3 toscale,float duration,string callback, GameObject eventReceiver=null)
	{
		TweenScale[] ts1s = ts.GetComponents<TweenScale>();
		foreach(TweenScale p in ts1s)
		{			
			NGUITools.Destroy( p);
		}
		ts1s = null;
		// Unlike position tweens, scale and rotation tweens never set ignoreTimeScale, so they
		// keep the component's default.
		TweenScale tp = ts.gameObject.AddComponent<TweenScale>();
		tp.from = fromscale;
		tp.to = toscale;
		tp.duration = duration;
		tp.eventReceiver = (eventReceiver ==null)? ts.gameObject:eventReceiver;
		tp.callWhenFinished = callback;
		
	}
	
	
	
	static void tween_rotation(Transform ts,Vector3 fromRotation,Vector3 toRotation,float durtaion,string callback,GameObject eventReceiver = null)
	{
		TweenRotation[] ts1s = ts.GetComponents<TweenRotation>();
		foreach(TweenRotation p in ts1s)
		{			
			NGUITools.Destroy( p);
		}
		ts1s = null;
		TweenRotation tp = ts.gameObject.AddComponent<TweenRotation>();
		tp.from = fromRotation;
		tp.to = toRotation;
		tp.duration = durtaion;
		tp.eventReceiver = (eventReceiver==null)?ts.gameObject:eventReceiver;
		tp.callWhenFinished = callback;
	}
	

}
