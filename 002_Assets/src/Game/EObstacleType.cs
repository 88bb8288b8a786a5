// 格子上的障碍
public enum EObstacleType {
	/// <summary>
	/// none is 0, so an unset field means no obstacle.
	/// </summary>
	none,
	stone,
	heart,
	tornado
}
