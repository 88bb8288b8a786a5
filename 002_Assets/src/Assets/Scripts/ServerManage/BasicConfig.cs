/*
 * Holds server addresses as static strings. The login address and platform come from environment
 * variables, with fallbacks when a variable is unset or empty. GameDomain copies LoginDomain once
 * at type initialisation and does not follow later changes. The per-module API bases stay null
 * until InitAPIServer fills them from the chosen server's Host.
 */
using System;

/// <summary>
/// 服务器地址与平台
/// </summary>
public class BasicConfig
{
	//登录服务器：环境变量 GAME_SERVER，默认本机
	public static string LoginDomain = string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("GAME_SERVER")) ? "http://127.0.0.1:8087" : System.Environment.GetEnvironmentVariable("GAME_SERVER");

	//网页（公告、帮助）所在的地址
	public static string GameDomain = LoginDomain;

	//平台：环境变量 GAME_PLATFORM，默认 test（账号登录）
	public static string Platform = string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("GAME_PLATFORM")) ? "test" : System.Environment.GetEnvironmentVariable("GAME_PLATFORM");

	//友盟渠道号，系统配置下载后由服务器给出
	public static string UmengChannelId = "official";

	//选定的游戏服务器上的各个接口：Host + "/" + 模块名，请求时再加 "/" + 动作
	public static string SystemApi;
	public static string ClientUserApi;
	public static string ClientStageApi;
	public static string ClientBagApi;
	public static string ClientShopApi;
	public static string ClientLotteryApi;
	public static string ClientActivityApi;
	public static string ClientTaskApi;
	public static string ClientChargeApi;
	public static string PvpApi;
	public static string PveApi;
	public static string WorldBoss;

	//选择服务器后设置接口地址
	public static void InitAPIServer(SystemStruct.ServerList server)
	{
		// Each base is Host plus a fixed path. For example, with Host "X", PveApi becomes "X/pve",
		// and callers then append an action such as "/fight".
		SystemApi = server.Host + "/system";
		ClientUserApi = server.Host + "/clientuser";
		ClientStageApi = server.Host + "/clientstage";
		ClientBagApi = server.Host + "/clientbag";
		ClientShopApi = server.Host + "/clientshop";
		ClientLotteryApi = server.Host + "/clientlottery";
		ClientActivityApi = server.Host + "/clientactivity";
		ClientTaskApi = server.Host + "/clienttask";
		ClientChargeApi = server.Host + "/clientcharge";
		PvpApi = server.Host + "/pvp";
		PveApi = server.Host + "/pve";
		WorldBoss = server.Host + "/worldboss";
	}
}
