/*
 * Shows or hides its own transform through sim, either at once or after a delay scheduled with
 * Invoke by method name.
 */
using UnityEngine;

public class BoxingPEMono : GameBase
{

	public BoxingPEMono ()
	{
	}

	public void enable(float delay)
	{
		Invoke("enable",delay);
	}

	public void enable()
	{
		sim.enable(transform);
	}

	public void disable(float delay)
	{
		Invoke("disable",delay);
	}
	
	public void disable()
	{
		sim.disable(transform);
	}
}
