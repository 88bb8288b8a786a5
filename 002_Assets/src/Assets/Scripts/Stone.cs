using UnityEngine;

public class Stone : AbstractSpecialEvent
{
	public Stone()
	{

	}

    public override void decorateGridAttribute( Grid grid )
	{
		base.decorateGridAttribute( grid );
		// The grid becomes a stone obstacle. Its tutorial uses the "ObstacleDesc" key.
		grid.mAttribute.obstacleType = EObstacleType.stone;
	}

	protected override void eventTutorial()
	{
		tutorial = AlertController.Tips("ObstacleDesc", tutorialConfirmClick);
	}
}
