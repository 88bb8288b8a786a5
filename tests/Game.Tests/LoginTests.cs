/*
 * Drives the Login scene end to end through a GameRun, clicking and typing into UI objects found
 * by path and waiting for the "(Clone)" panels those clicks bring up. Each test checks what the
 * player sees, and most also check the server side through game.Server.State, game.Account or the
 * server's request log. Accounts are usually created straight on the server state before any
 * input, so a test can start from login instead of registering. Some tests change the server's
 * seed or call Restart to check what carries over to the next start. The last test takes the SDK
 * platform's start instead of the login panel.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The Login scene's jobs, driven as a player drives them, against the game server stand-in.</summary>
	public class LoginTests
	{
		[Fact]
		public void RegisterRefusesEmptyNamesAndShowsTheWelcome()
		{
			using (GameRun game = new GameRun())
			{
				// The first click opens the register panel, and the second submits it before
				// anything has been typed.
				game.Click("UILogin/BtnRegister");
				game.Click("UIRegister(Clone)/BtnRegister");
				// Only the entry from ChineseConfig.Login is compared, so a change to that text in
				// the config does not break the test.
				Assert.Equal(ChineseConfig.Login[0][1], game.Text("one_btn(Clone)/Info"));
				game.Click("one_btn(Clone)/BtnOk");
				// Proves that the refusal of the empty names happens on the client, because no
				// request ever reached /user/register.
				Assert.DoesNotContain("/user/register", game.Server.Log);

				game.Type("UIRegister(Clone)/UserName", "alice01");
				game.Type("UIRegister(Clone)/Password", "secret1");
				game.Click("UIRegister(Clone)/BtnRegister");
				game.WaitFor("UIWelcome(Clone)");
				Assert.Equal("alice01", game.Text("UIWelcome(Clone)/UserName"));
				// A non-null account proves the server created it, not only that the welcome panel
				// was shown.
				Assert.NotNull(game.Account("alice01"));
			}
		}

		[Fact]
		public void LoginRefusesAWrongPasswordAndRemembersTheAccountForTheNextStart()
		{
			using (GameRun game = new GameRun())
			{
				// The account is made directly on the server with the other two arguments as they
				// stand, so this test never goes through the register panel.
				game.Server.State.Create("bob0001", "secret1", "", "test");
				game.Type("UILogin/UserName", "bob0001");
				game.Type("UILogin/Password", "wrong11");
				game.Click("UILogin/BtnLogin");
				game.WaitFor("one_btn(Clone)");
				// The expected alert is a literal string here rather than a ChineseConfig entry,
				// so it pins that exact wording.
				Assert.Equal("用户名或密码错误", game.Text("one_btn(Clone)/Info"));
				game.Click("one_btn(Clone)/BtnOk");

				game.Type("UILogin/Password", "secret1");
				game.Click("UILogin/Remember");
				game.Wait(1.6f);
				game.Click("UILogin/BtnLogin");
				game.WaitFor("UIWelcome(Clone)");
				// The remembered-login preference must hold 1 here, because the Restart below
				// relies on it to skip the login panel.
				Assert.Equal(1, PlayerPrefs.GetInt("RememberLoginState"));

				// After the restart nothing is typed, yet the welcome panel appears with bob0001,
				// which shows the remembered account was used.
				game.Restart();
				game.WaitFor("UIWelcome(Clone)");
				Assert.Equal("bob0001", game.Text("UIWelcome(Clone)/UserName"));
			}
		}

		[Fact]
		public void ForgotPasswordLeadsToTheResetPanelAndBackToLogin()
		{
			using (GameRun game = new GameRun())
			{
				game.Click("UILogin/BtnForgotPassword");
				// The forgot-password panel replaces the login panel instead of opening over it.
				Assert.Null(game.Find("UILogin"));
				game.Click("UIForgotPassword(Clone)/BtnOK");
				Assert.Null(game.Find("UIForgotPassword(Clone)"));
				// Cancel on the reset panel leads back to the forgot-password panel, whose OK is
				// clicked again on the next line.
				game.Click("UIResetPassWord(Clone)/BtnCancel");
				game.Click("UIForgotPassword(Clone)/BtnOK");
				// Submitting the reset closes both panels and brings the login panel back.
				game.Click("UIResetPassWord(Clone)/BtnResetPWD");
				Assert.Null(game.Find("UIResetPassWord(Clone)"));
				Assert.Null(game.Find("UIForgotPassword(Clone)"));
				Assert.NotNull(game.Find("UILogin"));
			}
		}

		[Fact]
		public void WelcomeChangesUserAndServerAndRefusesAServerInMaintenance()
		{
			using (GameRun game = new GameRun())
			{
				game.Register("carl001", "secret1");
				game.Click("UIWelcome(Clone)/Server");
				string item = "UIChangeSelectServer(Clone)/List/ServerListItem(Clone)";
				// Reads the first server row's number, name and state label, where the state text
				// is the first ServerState entry.
				Assert.Equal(new[] { "1", "本地一服", ChineseConfig.ServerState[0][0] },
					new[] { game.Text(item + "/No"), game.Text(item + "/Name"), game.Text(item + "/State") });
				game.Click(item);
				Assert.Equal("本地一服", game.Text("UIWelcome(Clone)/Server/Name"));
				game.Click("UIWelcome(Clone)/BtnChangeUser");
				Assert.NotNull(game.Find("UILogin"));

				// The seed is changed before Restart, so the new start reads the server state "1".
				game.Server.Seed.Root["server"]["state"] = "1";
				game.Restart();
				game.Type("UILogin/UserName", "carl001");
				game.Type("UILogin/Password", "secret1");
				game.Wait(1.6f);
				game.Click("UILogin/BtnLogin");
				game.WaitFor("UIWelcome(Clone)");
				game.Click("UIWelcome(Clone)/BtnGameStart");
				// The start button shows the ServerState entry at index 6 instead of entering the
				// game.
				Assert.Equal(ChineseConfig.ServerState[0][6], game.Text("one_btn(Clone)/Info"));
				// No InitSystemData component was added, so the data loading never began for the
				// server in this state.
				Assert.Null(LoginController.instance.GetComponent<InitSystemData>());
			}
		}

		[Fact]
		public void ReturningPlayerDownloadsTheDataAndEntersMain()
		{
			using (GameRun game = new GameRun())
			{
				// The account gets a sex, a nickname, a Newbie value of 14 and a one-pet team with
				// a leader before login. The new-player test, which sets none of these, gets the
				// sex panel instead.
				GameServer.Account a = game.Server.State.Create("dora001", "secret1", "", "test");
				a.Sex = "2";
				a.Nickname = "朵拉";
				a.Newbie = 14;
				GameServer.OwnedPet pet = game.Server.State.AddPet(a, "10002", 5);
				a.Team.Add(new GameServer.TeamSlot { TeamId = "1", AutoId = pet.AutoId, Order = 1, Leader = true });

				game.Type("UILogin/UserName", "dora001");
				game.Type("UILogin/Password", "secret1");
				game.Click("UILogin/BtnLogin");
				game.WaitFor("UIWelcome(Clone)");
				game.Click("UIWelcome(Clone)/BtnGameStart");
				// InitSystemData.startStep falls below zero once loading is done, and the test
				// waits up to 30 s for that.
				Assert.True(Engine.RunUntil(() => InitSystemData.startStep < 0, 30));
				// The tip label must show the LoadingStr format filled with "100.00%".
				Assert.Equal(string.Format(ChineseConfig.LoadingStr[0][1], "100.00%"), game.Text("LoginController/TipsLabel"));
				Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main", 30));

				Assert.True(SystemConfig.PetTable.ContainsKey("10002"));
				Assert.Equal("朵拉", PlayerConfig.UserBasic.nickname);
				Assert.Equal(1, PlayerConfig.UserPetList.Count);
				string[] downloads = { "/clientuser/serversel", "/clientuser/pet", "/clientuser/item", "/clientuser/petrefit", "/clientuser/stage", "/clientuser/tujian", "/clientactivity/signinfo", "/clientuser/mail" };
				// The log is filtered down to these paths and compared as a sequence, so each one
				// must be requested once and in this order. Other requests may fall in between.
				Assert.Equal(downloads, game.Server.Log.Where(p => downloads.Contains(p)));
			}
		}

		[Fact]
		public void NewPlayerRushesInCreatesTheRoleAndEntersTheFirstStage()
		{
			using (GameRun game = new GameRun())
			{
				// every name of the seed's parts for a man taken already
				JsonArray parts = (JsonArray)game.Server.Seed["nicknames"]["1"];
				// Joins every entry of the first part array with every entry of the second, for
				// the seed's "1" nicknames. For example, firsts [A, B] and lasts [x, y] give Ax,
				// Ay, Bx and By.
				foreach (string name in parts[0].AsArray().SelectMany(f => parts[1].AsArray().Select(l => (string)f + (string)l)))
				{
					// Each combination becomes the nickname of an account named "taken" plus that
					// name, so none of them is free.
					game.Server.State.Create("taken" + name, "secret1", "", "test").Nickname = name;
				}
				game.Click("UILogin/BtnRushLogin");
				game.WaitFor("UIWelcome(Clone)");
				game.Click("UIWelcome(Clone)/BtnGameStart");
				game.WaitFor("UISetSex(Clone)", 30);
				game.Click("UISetSex(Clone)/man");
				// Submits before any nickname has been typed or rolled, and expects the alert from
				// ChineseConfig.Login at index 9.
				game.Click("NicknamePanel/BtnSubmit");
				Assert.Equal(ChineseConfig.Login[0][9], game.Text("one_btn(Clone)/Info"));
				game.Click("one_btn(Clone)/BtnOk");
				game.Click("NicknamePanel/BtnRandomName");
				// The random name fills the input some time after the click, so the test waits up
				// to 20 s for it to be non-empty.
				Assert.True(Engine.RunUntil(() => game.Find("NicknamePanel/Nickname").GetComponent<UIInput>().value != "", 20));
				string nickname = game.Find("NicknamePanel/Nickname").GetComponent<UIInput>().value;
				// With every "1" combination taken, the test expects the name it is given to end
				// in "2".
				Assert.EndsWith("2", nickname);
				game.Click("NicknamePanel/BtnSubmit");

				game.WaitFor("Play4Pic1");
				// The intro picture needs two skips before the story panel appears.
				game.Click("Play4Pic1/BtnSkip");
				game.Click("Play4Pic1/BtnSkip");
				game.WaitFor("UIStory(Clone)");
				game.Click("UIStory(Clone)/BtnSkip");
				game.WaitFor("UILoadingClose(Clone)");

				GameServer.Account a = game.Server.State.FindById(PlayerConfig.UserID);
				// The rush login created a guest account, which the server finds by the client's
				// PlayerConfig.UserID.
				Assert.StartsWith("guest", a.UserName);
				// Sex "1" comes from the "man" choice, and the nickname is the one rolled above.
				Assert.Equal(new[] { "1", nickname }, new[] { a.Sex, a.Nickname });
				Assert.Equal("1001", a.EntryStage);
				Assert.Equal(1001, UIClass.CurrentStageID);
			}
		}

		[Fact]
		public void SdkPlatformSignsInThroughTheSdkToTheWelcome()
		{
			// Built for "android", the run signs in without the login panel and goes straight to
			// the welcome panel.
			using (GameRun game = new GameRun("android"))
			{
				game.WaitFor("UIWelcome(Clone)");
				Assert.Equal("standin-0001", game.Text("UIWelcome(Clone)/UserName"));
				// The server keeps the SDK user under the platform name and the SDK id, which is
				// also the name the welcome panel shows.
				Assert.NotNull(game.Server.State.FindBySdk("android", "standin-0001"));
				Assert.Null(game.Find("UILogin"));
			}
		}
	}
}
