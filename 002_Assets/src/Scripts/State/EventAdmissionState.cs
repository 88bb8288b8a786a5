/*
 * Makes the object visible and slides it onto its event's grid over 0.2 s, invoking showSmoke by
 * name after 0.1 s.
 */
using UnityEngine;

public class EventAdmissionState : GameBase
{
	public EventAdmissionState()
	{
	}

	public void Enter(AbstractSpecialEvent e)
	{
		Invoke("showSmoke",0.1f);

		sim.setVisiable(transform,true);

		Animation3D.create(transform,e.mAttribute.grid.transform.localPosition+new Vector3(0,0,0.744f)
		                 ,e.mAttribute.grid.transform.localPosition+new Vector3(0,0.020f,0),0.2f,"admissionCallback");
	}
	
	private void admissionCallback()
	{
	}
}
