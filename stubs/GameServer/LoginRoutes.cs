// Stand-in for the game's server: the login server (BasicConfig.LoginDomain). user/login, user/register (also the quick
// "rush" register with an empty name and password), user/sdklogin (the sign-in SDK's account) and user/bind. A login
// answers the account's userid, a new session key, the server chosen last and the server list, whose one server is
// this stand-in itself.
using System.Text.Json.Nodes;

namespace GameServer
{
	static class LoginRoutes
	{
		/// <summary>The password the client knows a quick account by (SettingController offers to bind such an account).</summary>
		public const string GuestPassword = "zhanji";

		public static void Add(Server s)
		{
			s.Route("/user/login", r => Login(s, r));
			s.Route("/user/register", r => Register(s, r));
			s.Route("/user/sdklogin", r => SdkLogin(s, r));
			s.Route("/user/bind", r => Routes.With(s, r, a => Bind(s, r, a)));
		}

		/// <summary>The server list of a login answer ({sid, index, name, host, state}, as LoadData.LoadServerList reads it).</summary>
		public static JsonArray ServerList(Server s)
		{
			JsonObject one = (JsonObject)s.Seed["server"];
			one["host"] = s.Address;
			return new JsonArray(one);
		}

		/// <summary>The sid of the one server.</summary>
		public static string ServerSid(Server s)
		{
			return (string)s.Seed["server"]["sid"];
		}

		// uname, pwd, pt -> error, userid, last_sid, key, server_list (LoginController.OnLogin)
		static string Login(Server s, Request r)
		{
			Account a = s.State.FindByName(r["uname"]);
			if (a == null || a.Password != r["pwd"])
			{
				return Routes.Fail(1, "用户名或密码错误");
			}
			return Routes.Text(LoginAnswer(s, a));
		}

		static JsonObject LoginAnswer(Server s, Account a)
		{
			JsonObject o = Routes.Ok();
			o["userid"] = a.UserId;
			o["last_sid"] = a.LastSid;
			o["key"] = s.State.NewKey(a);
			o["server_list"] = ServerList(s);
			return o;
		}

		/// <summary>Why a name and password can't be an account's (null when they can).</summary>
		public static string Check(Server s, string name, string password, Account self)
		{
			if (name.Length == 0)
			{
				return "请输入用户名";
			}
			if (password.Length == 0)
			{
				return "请输入密码";
			}
			if (name.Length < 4)
			{
				return "用户名不能少于4个字符";
			}
			if (password.Length < 6)
			{
				return "密码不能少于6个字符";
			}
			Account other = s.State.FindByName(name);
			if (other != null && other != self)
			{
				return "用户名已存在";
			}
			return null;
		}

		// uname, pwd, mobile, pt -> error, userid, key, server_list (LoginController.OnRegister);
		// empty uname and pwd: a quick account, whose username and pwd are answered too (LoginController.RushRegister)
		static string Register(Server s, Request r)
		{
			string name = r["uname"];
			string password = r["pwd"];
			bool rush = name.Length == 0 && password.Length == 0;
			if (rush)
			{
				name = s.State.GuestName();
				password = GuestPassword;
			}
			else
			{
				string why = Check(s, name, password, null);
				if (why != null)
				{
					return Routes.Fail(1, why);
				}
			}
			Account a = s.State.Create(name, password, r["mobile"], r["pt"]);
			JsonObject o = LoginAnswer(s, a);
			if (rush)
			{
				o["username"] = name;
				o["pwd"] = password;
			}
			return Routes.Text(o);
		}

		// uid, uname ("guest" for the SDK's guest), pt -> error, userid, last_sid, key, server_list (MusicController.sdkLogin):
		// the account of that uid, made at its first login
		static string SdkLogin(Server s, Request r)
		{
			string uid = r["uid"];
			if (uid.Length == 0)
			{
				return Routes.Fail(1, "登录信息无效，请重新登录");
			}
			Account a = s.State.FindBySdk(r["pt"], uid) ?? s.State.CreateSdk(r["pt"], uid);
			return Routes.Text(LoginAnswer(s, a));
		}

		// userid, uname, pwd, mobile -> error (SettingController.BindUserID): the account logs in with that name from now on
		static string Bind(Server s, Request r, Account a)
		{
			string why = Check(s, r["uname"], r["pwd"], a);
			if (why != null)
			{
				return Routes.Fail(1, why);
			}
			s.State.Bind(a, r["uname"], r["pwd"], r["mobile"]);
			return Routes.Text(Routes.Ok());
		}
	}
}
