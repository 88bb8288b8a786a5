using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>The game as a player starts it: the game server stand-in in process on a free loopback port, the engine
	/// stand-in on 002_Assets with a data folder of its own, and the Login scene loaded.</summary>
	sealed class GameRun : IDisposable
	{
		const string Main = "UI Root/UIParent/MainScene/";
		const string Fight = "Fight/UI Root/UIParent/GameUI/";

		public readonly GameServer.Server Server;
		public readonly string DataFolder;

		public GameRun(string platform = "test")
		{
			// Port 0 lets the server take a free port, and Address is read only after Start.
			Server = new GameServer.Server(0);
			Server.Start();
			// BasicConfig is static state shared by every run. Tests therefore run one at a time,
			// and each run sets it before the scene loads.
			BasicConfig.LoginDomain = Server.Address;
			BasicConfig.Platform = platform;
			// The folder belongs to this run. Restart keeps it, so saved data such as a remembered
			// login outlives a restart.
			DataFolder = Paths.NewDataFolder();
			Restart();
		}

		/// <summary>Starts the app again (on the same saved data), as a player does: a new process would also start with
		/// the game's static state empty.</summary>
		public void Restart()
		{
			Engine.Start(Paths.Assets, DataFolder);
			// Every public static IDictionary or IList on SystemConfig is emptied, including
			// tables added later. Null fields and other types are left as they are.
			foreach (FieldInfo f in typeof(SystemConfig).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				object v = f.GetValue(null);
				if (v is IDictionary) ((IDictionary)v).Clear();
				else if (v is IList) ((IList)v).Clear();
			}
			// Static state that survives an engine restart is set back to a fresh start, as a new
			// process would have it.
			UIClass.resetAllParams();
			PlayerConfig.ResetPlayerInfo();
			UIClass.ErrorCode = 0;
			InitSystemData.startStep = 0;
			InitSystemData.startDownStep = 0;
			InitSystemData.startDown = false;
			InitSystemData.DataList.Clear();
			Engine.LoadScene("Login");
			// One frame, so the Login scene's objects exist before the first Find.
			Engine.Step();
		}

		public GameObject Find(string path) { return Host.Program.Find(path); }

		public void Click(string path)
		{
			GameObject go = Find(path);
			Assert.True(go != null, "no active object at " + path);
			Touch(go);
		}

		/// <summary>Touches the object as a finger would (one of the same-named copies of a list).</summary>
		public void Touch(GameObject go)
		{
			Assert.True(UICamera.Click(go), "can't touch " + go.name);
			// One frame for the click's handlers to run.
			Engine.Step();
		}

		/// <summary>A finger dragged from one object to another (the Host's drag), and the frames it takes.</summary>
		public void Drag(string from, string to)
		{
			Assert.StartsWith("dragged", Host.Program.Drag(from, to));
			// The drag's own frames plus three more before the test reads the result.
			for (int i = 0; i < Host.Program.DragFrames + 3; i++) Engine.Step();
		}

		public void Type(string path, string text)
		{
			GameObject go = Find(path);
			Assert.True(go != null, "no active object at " + path);
			Assert.True(UICamera.Type(go, text), "can't type into " + path);
		}

		public string Text(string path)
		{
			GameObject go = Find(path);
			Assert.True(go != null, "no active object at " + path);
			return go.GetComponent<UILabel>().text;
		}

		/// <summary>Runs the game until the object at the path is active (the network answers on the way), and one frame
		/// more: the frame that shows it (its Start runs then), before a player can touch it.</summary>
		public void WaitFor(string path, float seconds = 20)
		{
			// The timeout counts game seconds, not wall-clock seconds.
			Assert.True(Engine.RunUntil(() => Find(path) != null, seconds), "waited for " + path);
			Engine.Step();
		}

		public void Wait(float seconds) { Engine.Run(seconds); }

		/// <summary>The server's account of a seed player (the returning player hero01 by default).</summary>
		public GameServer.Account Account(string name = "hero01") { return Server.State.FindByName(name); }

		/// <summary>Registers an account from the login screen, to the welcome panel.</summary>
		public void Register(string name, string password)
		{
			Click("UILogin/BtnRegister");
			Type("UIRegister(Clone)/UserName", name);
			Type("UIRegister(Clone)/Password", password);
			Click("UIRegister(Clone)/BtnRegister");
			WaitFor("UIWelcome(Clone)");
		}

		/// <summary>Logs in and starts the game as a returning player (the seed's hero01 by default), through the download
		/// into the Main scene, until the main screen has bound the player and the team.</summary>
		public void EnterMain(string name = "hero01", string password = "secret1")
		{
			Type("UILogin/UserName", name);
			Type("UILogin/Password", password);
			Click("UILogin/BtnLogin");
			WaitFor("UIWelcome(Clone)");
			Click("UIWelcome(Clone)/BtnGameStart");
			// The download may take many frames, hence the longer wait.
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main", 30), "waited for Main");
			// The team shows only after Main has bound it.
			Assert.True(Engine.RunUntil(() => MainSceneContoller.Instance != null && MainSceneContoller.Instance.teampet.transform.childCount > 0, 5), "waited for the team");
		}

		/// <summary>The world map, from the main screen as that player.</summary>
		public void OpenMap(string player = "hero01")
		{
			EnterMain(player);
			Click(Main + "ScrollView/fuben");
			Wait(0.1f);
		}

		/// <summary>From the main screen as that player: the map, the stage's panel (the team chosen in it, when given), its
		/// start, through the loading into the fight.</summary>
		public void EnterStage(string player, string stageId, string team = null)
		{
			const string Map = Main + "CreateParent/WorldMapPanelTest(Clone)/";
			OpenMap(player);
			Click(Map + "GameObject/Scale/Grid/" + stageId);
			// Without a team, the panel's own choice is used.
			if (team != null) Click(Map + "GuanQiaPanel(Clone)/Teams/" + team);
			Click(Map + "GuanQiaPanel(Clone)/btnGameStart");
			WaitFor("UILoadingClose(Clone)");
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Fight", 20), "waited for the fight");
		}

		/// <summary>The arena (PVE) from the main screen's arena frame, as that player, once it shows the rank.</summary>
		public void OpenArena(string player = "hero01")
		{
			EnterMain(player);
			Click(Main + "ScrollView/JJC");
			Click(Main + "BattleFrame(Clone)/left");
			// An empty rank means the arena's answer has not come yet.
			Assert.True(Engine.RunUntil(() => Text(Main + "BattleFrame(Clone)/PVEPanel(Clone)/lblMyRank") != "", 10), "waited for the arena");
			Wait(0.1f);
		}

		/// <summary>The ladder (PVP) from the main screen's arena frame, as that player, once it shows the record.</summary>
		public void OpenLadder(string player = "hero01")
		{
			EnterMain(player);
			Click(Main + "ScrollView/JJC");
			Click(Main + "BattleFrame(Clone)/right");
			Assert.True(Engine.RunUntil(() => Text(Main + "BattleFrame(Clone)/LadderMatchPanel(Clone)/lblWinTimes") != "", 10), "waited for the ladder");
		}

		/// <summary>The activity maps from the main screen's map wheel, once the seed's five are listed.</summary>
		public void OpenActivities()
		{
			Click(Main + "ScrollView/huodong");
			Assert.True(Engine.RunUntil(() => Find(Main + "CreateParent/UIGuanQiaPanelAct(Clone)/MapList") != null
				&& Find(Main + "CreateParent/UIGuanQiaPanelAct(Clone)/MapList").transform.childCount == 5, 10), "waited for the maps");
			Wait(0.1f);
		}

		/// <summary>Whether the team's turn waits for a move (a drag, a double tap or the stay button).</summary>
		public static bool TeamTurn()
		{
			// The checks run in order, so a scene without a pet manager or game controller gives
			// false instead of throwing.
			return ApplicationBase.GetPetManager() != null && GameController.instance != null && GameController.instance.isPetControl
				&& ApplicationBase.GetPetManager().PROCEDURE == ProcedureDefines.PROCEDURE_skillPhase
				&& ProcedureDefines.PROCEDURE_skillPhase.isWaitingAction;
		}

		/// <summary>Runs the fight until the team's turn waits for a move.</summary>
		public static void WaitForTeamTurn()
		{
			Assert.True(Engine.RunUntil(TeamTurn, 30), "waited for the team's turn");
		}

		/// <summary>The team attacks from where it stands (the stay button); the fight runs to the team's next turn.</summary>
		public void StayForNextTurn()
		{
			Click(Fight + "UIHead/StayAttackBtn");
			Assert.True(Engine.RunUntil(() => !ProcedureDefines.isPetRound, 20), "waited for the monsters' round");
			WaitForTeamTurn();
		}

		/// <summary>Plays the team's turns from where it stands (the stay button), until the condition holds.</summary>
		public void StayUntil(Func<bool> done)
		{
			// At most 30 turns before the last assert fails.
			for (int i = 0; i < 30; i++)
			{
				// done is checked on the way, since it can become true in the middle of a round.
				Assert.True(Engine.RunUntil(() => done() || TeamTurn(), 60), "waited for the team's turn");
				if (done()) return;
				// One frame more, as in WaitFor, before the button can be touched.
				Engine.Step();
				Click(Fight + "UIHead/StayAttackBtn");
				// Waits until the turn has been taken, so the next loop does not meet the same
				// turn again.
				Assert.True(Engine.RunUntil(() => done() || !TeamTurn(), 30), "the stay was taken");
			}
			Assert.True(done(), "the fight went on");
		}

		/// <summary>Runs the fight until the condition holds, and gives the damage numbers shown meanwhile (HitObj), in order.</summary>
		public static List<int> DamageShownUntil(Func<bool> condition)
		{
			// Keyed by the hit object, because one number stays on screen over many frames and
			// must be counted once. Empty labels are skipped, and text that is not a number
			// throws.
			var shown = new Dictionary<HitContoller, int>();
			Assert.True(Engine.RunUntil(() =>
			{
				foreach (HitContoller hit in UnityEngine.Object.FindObjectsOfType<HitContoller>())
					if (!shown.ContainsKey(hit) && hit.lblHit.text != "") shown[hit] = int.Parse(hit.lblHit.text);
				return condition();
			}, 20), "waited for the fight");
			return shown.Values.ToList();
		}

		/// <summary>The fight's pet (or monster) of that name, while it stands.</summary>
		public Pet Pet(string name)
		{
			GameObject go = Find(name);
			// Null once the pet has fallen or left.
			return go == null ? null : go.GetComponent<Pet>();
		}

		/// <summary>The grid that the fight's pet (or monster) stands on.</summary>
		public int GridOf(string name) { return Pet(name).grid.gridNum; }

		public void Dispose()
		{
			Server.Dispose();
			Engine.Reset();
		}
	}
}
