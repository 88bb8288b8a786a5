// 战斗用的随机数：每屏战斗开始时重置成同一个种子，同样的操作得到同样的结果（对战双方、录像回放一致）
public class AppRandom {

	private const int SEED = 1;

	private static int seed = SEED;

	public static void resetSeed()
	{
		seed = SEED;
	}

	// 0到999（千分比）
	public static int rand {
		get {
			seed = seed * 214013 + 2531011;
			// Keeps bits 16 to 30 and then takes mod 1000, so the first value right after
			// resetSeed is 41.
			return ((seed >> 16) & 0x7fff) % 1000;
		}
	}
}
