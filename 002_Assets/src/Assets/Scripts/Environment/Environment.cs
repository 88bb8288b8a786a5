using UnityEngine;

// 战场环境（天气和特殊事件）的基类
public class Environment : GameBase {

	// 创建后先隐藏，入场时再显示
	public void invisible()
	{
		sim.setVisiable(transform, false);
	}
}
