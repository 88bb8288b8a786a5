// 技能范围背景的动画
public enum EAnimationTypeBlink {
	/// <summary>
	/// Rotate is 0, so it is the default when no type is set.
	/// </summary>
	Rotate,
	RotateAndBlink,
	FlashingAndRotate
}
