/// <summary>
/// Empty class: only a parameterless constructor, no fields or behaviour.
/// </summary>
public class CommunicationDelegate
{
	
	public CommunicationDelegate ()
	{
	}
}
