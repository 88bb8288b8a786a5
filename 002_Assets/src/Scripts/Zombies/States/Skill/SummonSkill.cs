// 召唤天气：战场的天气换成技能 effect_param_1 的天气
public class SummonSkill : Skill {

	public override void Effect()
	{
		SystemStruct.Weather weather = (SystemStruct.Weather)SystemConfig.WeatherTable[skillInfo.skillProperty.effect_param_1];
		// The whole battlefield weather is replaced; targetGrid is not read here.
		GameController.instance.gameManager.ChangeWeather(new Converter().convert2WeatherAtt(weather));
		release();
	}
}
