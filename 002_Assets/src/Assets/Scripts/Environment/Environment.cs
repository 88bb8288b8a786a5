using UnityEngine;

// 战场环境（天气和特殊事件）的基类
public class Environment : GameBase {

	// 创建后先隐藏，入场时再显示
	public void invisible()
	{
		sim.setVisiable(transform, false);
	}

	// 释放这个环境的物体（事件离开格子后一帧：AbstractSpecialEvent.release 用 Invoke 调）
	protected void memoryRelease()
	{
		MemoryManager.release(gameObject);
	}
}
