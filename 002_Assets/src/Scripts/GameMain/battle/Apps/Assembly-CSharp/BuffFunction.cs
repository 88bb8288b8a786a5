/// <summary>
/// Converts a SystemStruct.StateProperty into a StructBuff, parsing every field except the
/// character hint with int.Parse and copying the hint string as it is. Each parse throws if its
/// text is null, empty, non-numeric or outside the int range, so one bad field aborts the whole
/// conversion.
/// </summary>
public class BuffFunction
{
    public static StructBuff convert2Buff(SystemStruct.StateProperty stateProperty)
    {
        StructBuff me = new StructBuff();
        me.iID = int.Parse(stateProperty.state_id);
        me.iCycle = int.Parse(stateProperty.time_gap);
        //解除のタイミング
        me.iKeepTime = int.Parse(stateProperty.state_duration);

        me.iGroup = int.Parse(stateProperty.state_group);
        me.iLevel = int.Parse(stateProperty.state_priority);
        //1：plus性　2：minus　
        me.StateType = int.Parse(stateProperty.state_type);

        //解除するのカテゴリ
        me.iDisappear = int.Parse(stateProperty.disappear_type);
        //作用するステータス
        me.actOnAttribute = int.Parse(stateProperty.effect_target);
        me.stateResult = int.Parse(stateProperty.state_effect);
        // The no_harm_property and not_harm_rate values land in stateMoveDirection and
        // stateSpeedMoveDirection, the same names BuffInformation carries.
        me.stateMoveDirection = int.Parse(stateProperty.no_harm_property);
        me.stateSpeedMoveDirection = int.Parse(stateProperty.not_harm_rate);
        me.iMoveMode = int.Parse(stateProperty.change_move_type);

        me.additionalPropertyId = int.Parse(stateProperty.additional_property_id);

        //特別
        me.iEvent_trigger = int.Parse(stateProperty.event_trigger);
        me.iEvent_trigger_param = int.Parse(stateProperty.event_trigger_param);
        me.iEvenBuffKind = int.Parse(stateProperty.effect_result);
        me.iEvenBuffKindValue = int.Parse(stateProperty.result_param);

        me.buffCharactorHint = stateProperty.state_character_hint;
        return me;
    }
}
