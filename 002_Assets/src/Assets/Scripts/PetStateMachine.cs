/*
 * Holds one controller's current and previous state. setState sets the new state's target and
 * enters it without calling Exit on the old state. changeState exits the current state, so
 * setState must have run first, and it rejects a null state with an error log. Run does nothing
 * until a state is set.
 */
using UnityEngine;

public class PetStateMachine
{
	private PetController m_pet;
	
	private PetState m_currentState;
	private PetState m_previousState;
	
	public PetStateMachine( PetController pet )
	{
		this.m_pet = pet;
		this.m_currentState = null;
		this.m_previousState = null;
	}


	public void setState( PetState state )
	{
		this.m_currentState = state;
		this.m_currentState.target = m_pet;
		this.m_currentState.Enter( m_pet );
	}
	
	
	public void Run()
	{
		if( this.m_currentState != null )
		{
			this.m_currentState.Execute( this.m_pet );
		}
	}


	public void changeState( PetState newState )
	{
		if( newState == null )
		{
			Debug.LogError( "New state is null" );
			return ;
		}
		
		this.m_previousState = this.m_currentState;
		this.m_currentState.Exit( this.m_pet );
		this.m_currentState = newState;
		this.m_currentState.Enter( this.m_pet );

		Debug.Log( this.m_previousState );
	}



	public bool handleMessage( string msg )
	{
		return false;
	}

}
