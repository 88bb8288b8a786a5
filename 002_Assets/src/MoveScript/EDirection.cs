// 宠物的朝向：八个方向各占一位（1 << 方向号），方向号从上开始顺时针0到7，
// 和宠物表的move_direction一样按位相加；左右镜像时方向号d变成(8 - d) % 8
public enum EDirection {
	none      = 0,
	UpRight   = 1 << 1,
	/// <summary>
	/// rightDown is direction 3 with flag value 8; mirrored left to right it becomes 5, which is
	/// DownLeft.
	/// </summary>
	rightDown = 1 << 3,
	DownLeft  = 1 << 5,
	// 和DownLeft是同一个方向（往左边的格子走时的朝向）
	leftDown  = 1 << 5
}
