// 新手引导的录像：战斗结束(GameController.releaseGame)时清掉
public class VideoTutorial
{
	/// <summary>
	/// Has no initializer, so it stays null until some caller assigns it.
	/// </summary>
	public static VideoTutorial instance;
}
