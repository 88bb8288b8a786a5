///<summary>
///世界 boss 伤害排行的一行：名次名字、伤害
///</summary>
public class DamageLabel {
	public UILabel rankLabel;
	public UILabel damageLabel;
}
