/*
 * Builds a hireling screen with a start button and a row of team tabs. On Start it spawns eight
 * prefab copies into a four-column grid and wires the start button and each team tab. The start
 * button plays a sound and runs EntryStage. EntryStage posts the user and stage IDs, waits for the
 * reply and, on parsed JSON, loads the stage data, prepares the fight team and enters the fight
 * scene.
 */
using System.Collections;
using UnityEngine;

public class UIHirelingScript : MonoBehaviour
{
	public GameObject HirelingPrefab;

	public GameObject HirelingGrid;

	public UIEventListener[] btnTeam;

	public UIEventListener btnStart;

	private void Start()
	{
		BindHireling();
		btnStart.onClick = ToMain;
		UIEventListener[] array = btnTeam;
		foreach (UIEventListener uIEventListener in array)
		{
			uIEventListener.onClick = ChangeTeam;
		}
	}

	private void ToMain(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		// The coroutine is started by its name as a string, so renaming EntryStage breaks this
		// call without a compile error.
		StartCoroutine("EntryStage");
	}

	private void BindHireling()
	{
		for (int i = 0; i < 8; i++)
		{
			GameObject gameObject = NGUITools.AddChild(HirelingGrid, HirelingPrefab);
			// Four slots per row, 195 apart, rows 215 apart going down; for example i = 5 gives x
			// = -285 + 195·1 = -90 and y = -215·1 = -215.
			gameObject.transform.localPosition = new Vector3(-285 + 195 * (i % 4), 0 - 215 * (i / 4), 0f);
		}
	}

	private void ChangeTeam(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		UIEventListener[] array = btnTeam;
		foreach (UIEventListener uIEventListener in array)
		{
			uIEventListener.gameObject.GetComponent<UISprite>().spriteName = "004_yeqian2";
			Transform child = uIEventListener.transform.GetChild(0);
			child.gameObject.GetComponent<UILabel>().color = new Color(0.28627452f, 0.70980394f, 0.81960785f);
		}
		// The clicked tab is styled after the loop so its selected sprite and colour replace the
		// reset just applied to every tab.
		go.GetComponent<UISprite>().spriteName = "004_yeqian1";
		Transform child2 = go.transform.GetChild(0);
		child2.gameObject.GetComponent<UILabel>().color = new Color(1f, 0.92941177f, 0.4627451f);
	}

	public IEnumerator EntryStage()
	{
		string postString = "userid=" + PlayerConfig.UserID + "&stageid=" + UIClass.CurrentStageID.ToString();
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientStageApi + "/entry", postString, false);
		string requestString = string.Empty;
		// Waits for the request coroutine to finish; the callback stores the reply text in
		// requestString before it is parsed.
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
		{
			requestString = value;
		}, httpString[1]));
		Debua.TORVEFEN(requestString);
		Boomlagoon.JSON.JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "EntryStage");
		// Nothing happens on a null result; on success the three calls run in this order: load
		// entry data, build team properties, enter the fight.
		if (json != null)
		{
			LoadData.LoadStageEntry(json);
			LoadData.InitFightTeamPropertyList(1);
			SceneController.enterFight();
		}
	}
}
