// 一次技能：谁放的、哪个技能、范围；autoLaunch为true时直接放，否则先显示范围等玩家确认
public class SkillInformation {
	public Pet skiller;
	public SystemStruct.SkillProperty skillProperty;
	public SkillTarget skillTarget;
	public bool autoLaunch;

	public SkillInformation(Pet skiller, SystemStruct.SkillProperty skillProperty, bool autoLaunch = false)
	{
		this.skiller = skiller;
		this.skillProperty = skillProperty;
		this.autoLaunch = autoLaunch;
		// The target is computed once here, so changing skiller or skillProperty later does not
		// update skillTarget.
		skillTarget = Adapter.SkillTarget(skiller, skillProperty);
	}
}
