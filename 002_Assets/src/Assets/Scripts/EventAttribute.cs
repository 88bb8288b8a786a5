/// <summary>
/// Event settings bound to one grid; both stations start at -1, and AbstractSpecialEvent's hint
/// check returns early when SummonedStation is -1.
/// </summary>
public class EventAttribute: EnvironmentAttribute
{
	public Grid grid;
	public int LimitStation = -1;
	public int SummonedStation = -1;
	public EventAttribute()
	{
	}
}
