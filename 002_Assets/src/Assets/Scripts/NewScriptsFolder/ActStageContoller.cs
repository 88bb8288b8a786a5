/*
 * Builds an activity-map screen for the map named by actmapID and lets the player open a stage
 * panel from it. On Start, BindStage looks up the map's world in acitivtyWorldTable and shows one
 * of three layouts: a single coloured node for world ids 1–4, up to four item or gold nodes for
 * 5–6, or a boss node for 7. Each node's GameObject is renamed to its stage id, so the shared
 * handler showactstageinfo can read the id back from the clicked object. actmapID and the table
 * must be filled in before Start runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActStageContoller : MonoBehaviour
{
    public string actmapID = string.Empty;
    public string ActivityWorldType = string.Empty;
    public System.Collections.Hashtable acitivtyWorldTable = new System.Collections.Hashtable();
    /// <summary>
    /// Indexed by world id minus one in BindHallo, so ids 1–4 pick entries 0–3; dizuoname must stay
    /// in the same order.
    /// </summary>
    string[] movename = new string[]{"003_honghaluojudian2",
        "003_huanghaluojudian2",
        "003_lanhaluojudian2",
        "003_lvhaluojudian2"
    };
    string[] dizuoname = new string[]{"003_honghaluojudian1",
        "003_huanghaluojudian1",
        "003_lanhaluojudian1",
        "003_lvhaluojudian1"
    };
    public GameObject[] allactstageitem;
    public GameObject hallo, nohallo, boss;
    public UIEventListener btnBoss;
    public UIEventListener btnHallo;
    public UISprite hallomove;
    public UILabel[] lbldiffi;
    public UILabel[] lblStageName;
    public UILabel lblBossTitle, lblBossStagename;
    public string RestTime;

    public GameObject lastcailiaojudian, jinbijudian3, jinbijudian4;
    public GameObject BOSSINFOGAMEOBJECT;
    public UILabel lblHalloDiff, lblHalloName;
	void Start ()
	{
        // atc_close is set true here only when no NewbieController instance exists; QuitActStage
        // sets it back to false.
        if(NewbieController.Instance==null)
        {
            UIClass.atc_close = true;
        }
        BindStage();
        // Takes over the shared return button while this screen is open; QuitActStage hands it
        // back to BtnBack.
        MainSceneContoller.Instance.btnReturn.onClick = QuitActStage;
	}
    void QuitActStage(GameObject go)
    {
        UIClass.atc_close = false;
        // The handler is restored before Destroy so the button no longer calls into this screen
        // once it is gone.
        MainSceneContoller.Instance.btnReturn.onClick = BtnBack;
        MainSceneContoller.Instance.showActFuben();
        if (gameObject)
        {
            Destroy(gameObject);
        }
    }

    void BtnBack(GameObject go)
    {
        MainSceneContoller.Instance.MainReturn();
    }

    void BindStage()
    {
        Debug.LogError(actmapID);
        // If actmapID is missing from the table, or world_id is outside 1–7, no layout is shown.
        if (acitivtyWorldTable.ContainsKey(actmapID))
        {
            SystemStruct.World world = (SystemStruct.World)acitivtyWorldTable[actmapID];
            switch (world.world_id)
            {
                case "1":
                case "2":
                case "3":
                case "4":
                    BindHallo(int.Parse(world.world_id));
                    break;
                case "5":
                case "6":
                    BindItemOrGold(int.Parse(world.world_id));
                    break;
                case "7":
                    BindBoss();
                    break;
                default:
                    break;
            }
        }

    }

    void BindBoss()
    {
        NGUITools.SetActive(boss, true);
        List<SystemStruct.Stage> stagelist = (List<SystemStruct.Stage>)SystemConfig.StageTable[actmapID];
        SystemStruct.Stage stage = stagelist[0];
        btnBoss.gameObject.name = stage.stage_id;
        btnBoss.onClick = showactstageinfo;
        // Only the first two dash-separated parts are used: "A-B" puts "B" in lblBossTitle and "A"
        // in lblBossStagename. A name with no dash throws.
        var stagenames = stage.stage_name.Split('-');
        string stagename = stagenames[1];
        string Diff = stagenames[0];
        lblBossTitle.text = stagename;
        lblBossStagename.text = Diff;
    }

    void BindHallo(int color)
    {
        NGUITools.SetActive(hallo, true);
        List<SystemStruct.Stage> stagelist = (List<SystemStruct.Stage>)SystemConfig.StageTable[actmapID];
        SystemStruct.Stage stage = stagelist[0];
        btnHallo.gameObject.name = stage.stage_id;
        btnHallo.onClick = showactstageinfo;
        hallomove.spriteName = movename[color - 1];
        btnHallo.GetComponent<UISprite>().spriteName = dizuoname[color - 1];

        var stageorders = stage.stage_name;

        // The last character and the fourth from the end are dropped, e.g. "Stage1(05)" gives
        // difficulty "05" and name "Stage1". Names shorter than four characters throw.
        string StageDiff = stageorders.Substring(stageorders.Length - 3, 2);
        string StageOrder = stageorders.Substring(0, stageorders.Length - 4);
        lblHalloDiff.text = StageDiff;
        lblHalloName.text = StageOrder;


        // With only one stage on this layout, its panel is opened right away.
        showactstageinfo(btnHallo.gameObject);
    }
    void BindItemOrGold(int type)
    {
        NGUITools.SetActive(nohallo, true);

        // Everything is hidden first, and only the slots that get a stage are turned back on.
        NGUITools.SetActive(jinbijudian3, false);
        NGUITools.SetActive(jinbijudian4, false);
        NGUITools.SetActive(lastcailiaojudian, false);
        foreach (GameObject gm in allactstageitem)
        {
            NGUITools.SetActive(gm, false);
        }
        List<SystemStruct.Stage> stagelist = (List<SystemStruct.Stage>)SystemConfig.StageTable[actmapID];
        string ImgSuffix = "003_cailiaoben";
        if (type == 5)
        {
            ImgSuffix = "003_jinbiben";
        }
        else
        {
            ImgSuffix = "003_cailiaoben";
        }
        for (int i = 0; i < stagelist.Count; i++)
        {
            // At most four stages are shown, so the four-slot arrays need an entry for each index
            // used.
            if (i > 3)
            {
                break;
            }
            GameObject gm = allactstageitem[i];
            SystemStruct.Stage stage = stagelist[i];
            gm.name = stage.stage_id;
            NGUITools.SetActive(gm, true);
            gm.gameObject.GetComponent<UIEventListener>().onClick = showactstageinfo;
            string stageorders = stage.stage_name;

            string StageDiff = stageorders.Substring(stageorders.Length - 3, 2);
            string StageOrder = stageorders.Substring(0, stageorders.Length - 4);
            lbldiffi[i].text = StageDiff;
            lblStageName[i].text = StageOrder;
            // For example, gold (type 5) at i = 0 gets sprite "003_jinbiben1".
            gm.GetComponent<UISprite>().spriteName = ImgSuffix + (i + 1).ToString();
            // This is reset on every pass, so lastcailiaojudian ends up visible only when a fourth
            // stage exists.
            if (type == 6)
            {
                if (i == 3)
                {
                    NGUITools.SetActive(lastcailiaojudian, true);
                }
                else
                {
                    NGUITools.SetActive(lastcailiaojudian, false);
                }
            }
            if (type == 5)
            {
                if (i == 2)
                {
                    NGUITools.SetActive(jinbijudian3, true);
                }
                else if (i == 3)
                {
                    NGUITools.SetActive(jinbijudian4, true);
                }
            }
        }
    }
    void showactstageinfo(GameObject go)
    {
        // The panel is a child of this screen, so it is destroyed along with it. The clicked
        // object's name is passed on as the stage id.
        GameObject dialog = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("UIActStagePanel") as GameObject);
        (dialog.GetComponent<UIActStagePanel>()).stageID = go.name;
        dialog.GetComponent<UIActStagePanel>().ActivityWorldType = ActivityWorldType;
		dialog.GetComponent<UIActStagePanel>().ResetTimes = RestTime;
    }
}
