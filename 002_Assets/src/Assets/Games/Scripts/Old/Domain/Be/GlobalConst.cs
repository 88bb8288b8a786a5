/// <summary>
/// Holds scene-id constants; only the battle scene value is defined.
/// </summary>
public class GlobalConst {

	// UILoading.ScenesID的值：2为进入战斗
	public enum SceneType {
		BATTLESCENE = 2
	}
}
