/*
 * Holds scene-level references (cameras, background, grid parent, loading panel and art data)
 * behind a static instance that Awake sets. It also provides camera shake, camera toggling, fight
 * background setup and a delayed loading callback. The shake overloads store the duration, and
 * optionally the amount, in fields, then Invoke runs shakeCamera after the delay. A second call
 * made before that delay ends overwrites the values the first call will use. SetFloorBG looks up
 * the current sub-level's res key in FightBGTable and applies that entry's texture, scale and
 * offset to the background material.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Environments : GameBase {
	public static Environments   instance;
	public Camera                fightCamera;
	public Camera                floorCamera;
	public Camera                uiCamera;
	public GameObject            gameBG;
	public GameObject            realtimeGrids;
	public GameObject            loadingOpen;
	public Transform             artInfos;
	public bool                  hasHintEventBomb;
    private float                cameraShakeDuration;
    /// <summary>
    /// Only the three-argument shake overload changes this, and the value is kept, so later
    /// two-argument calls shake with the last custom amount rather than the default.
    /// </summary>
    private Vector3              amount          = Defines.defaultAmount;

	void Awake() {
		instance      = this;
	}

    public void shakeCameraDelay(float delaytime, float duration) {
        cameraShakeDuration = duration;
		// Invoke finds the method by its name string, so renaming shakeCamera would silently stop
		// the shake.
		Invoke("shakeCamera", delaytime);
	}

    public void shakeCameraDelay(float delaytime, float duration , Vector3 shakeAmout) {
        cameraShakeDuration = duration;
        amount = shakeAmout;
        Invoke("shakeCamera", delaytime);
    }

    private void shakeCamera()
    {
       // Both the fight and floor cameras shake with the same amount and duration, so the two
       // views stay aligned.
       iTween.ShakePosition(fightCamera.gameObject, amount, cameraShakeDuration);
       iTween.ShakePosition(floorCamera.gameObject, amount, cameraShakeDuration);
    }

	public void setCameraVisible(bool visible) {
		fightCamera.enabled           =  visible;
		floorCamera.enabled           =  visible;
		if (visible) {
			iSimple.setLayer(uiCamera.gameObject, 5);
		} else {
			iSimple.setLayer(uiCamera.gameObject, 17);
		}
	}
	
	public void closeCamera() {
		setCameraVisible(false);
	}
	
	public void openCamera() {
		setCameraVisible(true);
	}

	/// <summary>
	/// The method returns without changes for replay-PVE mode, PVP mode, or a sub-level with no res
	/// key, so the background material keeps its current texture in those cases.
	/// </summary>
	public void SetFloorBG() {
		if (GameController.instance.FightMode == EFightMode.PVEVIDEO) {
			return;
		}
        if (Cloud.instance.subLevelInformation().res == null)
        {
            return;
        }
        if (GameController.instance.FightMode == EFightMode.PVP)
        {
            return;
        }
        if (SystemConfig.FightBGTable.ContainsKey(Cloud.instance.subLevelInformation().res)) {
            // Entry layout as read here: [0] is the texture name in UIBundle, [1] and [2] are the
            // x and y texture scale, and [3] is the y texture offset.
            string[] bgres = (string[])SystemConfig.FightBGTable[Cloud.instance.subLevelInformation().res];
            Texture2D bgRes = NetworkResources.GetInstance().UIBundle.Load(bgres[0], typeof(Texture2D)) as Texture2D;
			Material gameBGMaterial     = gameBG.renderer.material;
			gameBGMaterial.mainTexture  = bgRes;
            // Parsing with the invariant culture reads "0.5" as 0.5 even on locales that use a
            // comma as the decimal separator.
            gameBGMaterial.mainTextureScale = new Vector2(float.Parse(bgres[1], System.Globalization.CultureInfo.InvariantCulture),float.Parse(bgres[2], System.Globalization.CultureInfo.InvariantCulture));
            gameBGMaterial.mainTextureOffset = new Vector2(0,float.Parse(bgres[3], System.Globalization.CultureInfo.InvariantCulture));
		}
	}

	public void loading(voidDelegate loadFinish) {
		StartCoroutine(loadingAsync(loadFinish));
	}

	public IEnumerator loadingAsync(voidDelegate loadingCallback) {
		loadingOpen.GetComponent<UILoadingOpen>().Open();
		// WaitForSeconds uses scaled time, so the callback runs 0.5 s after the loading panel
		// opens, stretched by any time-scale change.
		yield return new WaitForSeconds(0.5f);
		loadingCallback();
	}

	public void initArtData() {
		Art art = new Art();
		art.initArtInfos(artInfos);
	}
}
