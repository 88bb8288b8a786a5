// 一个状态的配置，由 BuffFunction.convert2Buff 从状态表（SystemStruct.StateProperty）转来，含义见 MachineBuff
public struct StructBuff {
	public int iID;
	/// <summary>
	/// MachineBuff counts down its own duration and cycle fields and does not read iCycle or
	/// iKeepTime.
	/// </summary>
	public int iCycle;
	public int iKeepTime;
	public int iGroup;
	public int iLevel;
	public int StateType;
	public int iDisappear;
	public int actOnAttribute;
	/// <summary>
	/// Also used as an index into BuffInformation.buffEffect, so it must not be negative.
	/// </summary>
	public int stateResult;
	public int stateMoveDirection;
	public int stateSpeedMoveDirection;
	public int iMoveMode;
	public int additionalPropertyId;
	public int iEvent_trigger;
	public int iEvent_trigger_param;
	public int iEvenBuffKind;
	public int iEvenBuffKindValue;
	public string buffCharactorHint;
}
