// 战斗的状态：GameStart为默认值，GameOver之后不再更新战斗
public enum EGameState {
	GameStart,
	/// <summary>
	/// Tutorial.Update ends its current step once it sees this.
	/// </summary>
	GameOver
}
