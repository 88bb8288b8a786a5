/*
 * Checks how HttpClass signs outgoing posts and how it turns server answers into results or
 * alerts. FilterPostString gives back the URL and a body extended with a version, an MD5 code and
 * a time value. WebReturnDelegate returns the parsed JSON only when error is 0; other codes give
 * null and a one-button alert, and some also change login state. A failed connection shows a retry
 * alert whose button sends the login again.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>HttpClass: how every request is signed, and what the answers' error codes lead to.</summary>
	public class NetworkTests
	{
		/// <summary>
		/// Lower-case hex MD5 of the UTF-8 bytes, built the same way as the code the client sends.
		/// </summary>
		static string Md5(string s)
		{
			return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(s)).Select(b => b.ToString("x2")));
		}

		[Fact]
		public void FilterPostStringSignsUserModelActionAndKey()
		{
			PlayerConfig.UserID = "100001";
			PlayerConfig.ClientKey = "k3y";
			string[] post = HttpClass.FilterPostString("http://127.0.0.1:8087/clientuser/serversel", "userid=100001", false);
			Assert.Equal("http://127.0.0.1:8087/clientuser/serversel", post[0]);
			// The code hashes the user id, the URL's two path segments and the client key, joined
			// without separators: "100001" + "clientuser" + "serversel" + "k3y". The time value
			// changes between runs, so only its first digit is checked.
			Assert.StartsWith("userid=100001&v=a0.3.0&code=" + Md5("100001clientuserserversel" + "k3y") + "&t=2", post[1]);
			// A null body stays null; the URL is not checked here.
			Assert.Null(HttpClass.FilterPostString("http://127.0.0.1:8087/system/vercheck", null, false)[1]);
		}

		[Fact]
		public void WebReturnDelegateActsOnEachErrorCode()
		{
			using (GameRun game = new GameRun())
			{
				MonoBehaviour login = LoginController.instance;
				Assert.Equal("1", HttpClass.WebReturnDelegate("{\"error\":0,\"a\":\"1\"}", login, "OnLogin")["a"].Str);

				Assert.Null(HttpClass.WebReturnDelegate("{\"error\":1,\"msg\":\"昵称已被使用\"}", login, "OnLogin"));
				Assert.Equal("昵称已被使用", game.Text("one_btn(Clone)/Info"));
				game.Click("one_btn(Clone)/BtnOk");

				Assert.Null(HttpClass.WebReturnDelegate("{\"error\":2,\"msg\":\"x\"}", login, "OnLogin"));
				Assert.Equal(ChineseConfig.AlertOneBtn[0][13], game.Text("one_btn(Clone)/Info"));
				game.Click("one_btn(Clone)/BtnOk");

				Assert.Null(HttpClass.WebReturnDelegate("{\"error\":4001,\"msg\":\"服务器维护中\"}", login, "OnLogin"));
				Assert.Equal("服务器维护中", game.Text("one_btn(Clone)/Info"));
				game.Click("one_btn(Clone)/BtnOk");
				// After the maintenance alert's OK, exactly one login screen exists.
				Assert.Equal(1, UnityEngine.Object.FindObjectsOfType<UILoginScript>().Length);

				PlayerConfig.UserID = "100001";
				PlayerPrefs.SetInt("RememberLoginState", 1);
				// Error 3002 clears the user id and the remembered-login flag set just above.
				Assert.Null(HttpClass.WebReturnDelegate("{\"error\":3002,\"msg\":\"x\"}", login, "OnLogin"));
				Assert.Equal(ChineseConfig.ServerReturnErrorInfo[0][0], game.Text("one_btn(Clone)/Info"));
				Assert.Equal("", PlayerConfig.UserID ?? "");
				Assert.Equal(0, PlayerPrefs.GetInt("RememberLoginState"));
			}
		}

		[Fact]
		public void NetworkFailureOffersARetryThatSendsTheRequestAgain()
		{
			using (GameRun game = new GameRun())
			{
				game.Type("UILogin/UserName", "nobody1");
				game.Type("UILogin/Password", "secret1");
				// A non-JSON "Error:" answer counts as a network failure, not a server error code.
				Assert.Null(HttpClass.WebReturnDelegate("Error: ConnectFailure (Connection refused)", LoginController.instance, "OnLogin"));
				Assert.Equal(ChineseConfig.AlertNetWorkError[0][1], game.Text("UIIntermitUnkown(Clone)/Info"));
				game.Wait(0.1f);
				game.Click("UIIntermitUnkown(Clone)/BtnRetry");
				// The retry posts the login again within 20 steps, and the alert closes.
				Assert.True(Engine.RunUntil(() => game.Server.Log.Contains("/user/login"), 20));
				Assert.Null(game.Find("UIIntermitUnkown(Clone)"));
			}
		}
	}
}
