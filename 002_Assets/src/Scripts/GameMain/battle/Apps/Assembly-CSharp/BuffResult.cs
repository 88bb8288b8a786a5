// 状态触发出来的一次效果：哪个状态（id）、什么效果、数值（血量，或者状态ID、技能ID）
public class BuffResult {
	public int id;
	public EBuffResult type;
	/// <summary>
	/// Read according to type: an HP amount, a per-mille of max HP, or a state or skill ID.
	/// </summary>
	public int value;
}
