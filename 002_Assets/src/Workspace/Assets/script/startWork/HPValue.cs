// 血量上限的值：可以当作int读写；int的血量除以它时是小数的比例（不是整数相除）
public struct HPValue {
	private int value;

	public static implicit operator int(HPValue hp) {
		return hp.value;
	}

	public static implicit operator HPValue(int value) {
		return new HPValue { value = value };
	}

	/// <summary>
	/// Casts to float before dividing, so 50 / a max of 200 gives 0.25 rather than 0.
	/// </summary>
	public static float operator /(int hp, HPValue max) {
		return (float)hp / max.value;
	}

	public override string ToString() {
		return value.ToString();
	}
}
