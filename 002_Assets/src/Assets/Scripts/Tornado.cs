using UnityEngine;

public class Tornado : AbstractSpecialEvent
{
	public Tornado()
	{
		
	}
	
	public override void decorateGridAttribute( Grid grid )
	{
		base.decorateGridAttribute( grid );
		grid.mAttribute.obstacleType = EObstacleType.tornado;
	}

	/// <summary>
	/// Always true, so this event never shows its tutorial.
	/// </summary>
	protected override bool hasAppearEvent()
	{
        return true;
    }
}
