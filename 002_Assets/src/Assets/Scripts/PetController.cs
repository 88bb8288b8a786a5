/*
 * Drives a per-pet state machine: Start creates it and enters the shared idle state, and Update
 * runs the current state's Execute each frame.
 */
using UnityEngine;

public class PetController : MonoBehaviour
{
	private PetState State;
	private PetStateMachine Machine;

	public PetController()
	{

	}
	
	void Start()
	{
		Machine = new PetStateMachine( this );
		this.Machine.setState( PetStateIdle.GetInstance() );
	}
	
	
	void Update()
	{
		this.Machine.Run();
	}


	/******状态方法******/
	public void stateUpdate()
	{
	}




}
