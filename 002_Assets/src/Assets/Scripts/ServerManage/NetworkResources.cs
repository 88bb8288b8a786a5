/*
 * Lazily creates one shared instance, which opens three bundles from local files on first request.
 * Each startDownload method marks its progress complete at once and advances InitSystemData. The
 * music, model and UI steps set startDownStep to 2, 3 and 4; the scene step sets startStep to 1;
 * and each clears startDown. getPetModelPrefab loads from the model bundle.
 */
using UnityEngine;

/// <summary>
/// 资源包：界面、音乐、模型、场景。
/// 资源包就是本地的 Bundles 目录，"下载"立即完成，然后让 InitSystemData 进入下一步。
/// </summary>
public class NetworkResources
{
	private static NetworkResources instance;

	//服务器上各资源包的版本
	public static int modeVersion;
	public static int uiVersion;
	public static int musicVersion;
	public static int SceneVersion;

	public AssetBundle UIBundle;
	public AssetBundle MusicBundle;
	private AssetBundle ModelBundle;

	//各资源包的下载进度（0 到 1）
	public float musicBundProgress;
	public float modelBundProgress;
	public float uiBundProgress;
	public float sceneBundProgress;

	public static NetworkResources GetInstance()
	{
		if (instance == null)
		{
			instance = new NetworkResources();
		}
		return instance;
	}

	private NetworkResources()
	{
		UIBundle = AssetBundle.CreateFromFile("Bundles/UI");
		MusicBundle = AssetBundle.CreateFromFile("Bundles/Music");
		ModelBundle = AssetBundle.CreateFromFile("Bundles/Model");
	}

	//第 1 步：音乐包
	public void startDownloadMusic()
	{
		musicBundProgress = 1f;
		InitSystemData.startDownStep = 2;
		InitSystemData.startDown = false;
	}

	//第 2 步：模型包
	public void startDownloadModelRes()
	{
		modelBundProgress = 1f;
		InitSystemData.startDownStep = 3;
		InitSystemData.startDown = false;
	}

	//第 3 步：界面包
	public void startDownloaUI()
	{
		uiBundProgress = 1f;
		InitSystemData.startDownStep = 4;
		InitSystemData.startDown = false;
	}

	//第 4 步：场景包，资源包都好了之后开始下载系统数据
	public void startDownloaScene()
	{
		sceneBundProgress = 1f;
		InitSystemData.startStep = 1;
		InitSystemData.startDown = false;
	}

	//宠物模型，没有模型文件时是空白的占位物体
	public GameObject getPetModelPrefab(string name)
	{
		// The as cast gives null when the loaded object is not a GameObject.
		return ModelBundle.Load(name) as GameObject;
	}
}
