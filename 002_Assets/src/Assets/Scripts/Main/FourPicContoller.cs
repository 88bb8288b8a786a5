/*
 * Creates the four-panel comic prefab under the object tagged UIParent and starts the sequence
 * that matches the newbie stage. Instance is assigned in Start, so Play can only be reached
 * through it after this component has started.
 */
using UnityEngine;

public class FourPicContoller : MonoBehaviour 
{
	/// <summary>
	/// 引导系统实例
	/// </summary>
	public static FourPicContoller Instance;

	/// <summary>
	/// 格式化提示框(删除用)
	/// </summary>
	private GameObject allAlert;

	/// <summary>
	/// 启动函数
	/// </summary>
	private void Start () 
	{
		Instance = this;
	}

	/// <summary>
	/// 动画开始
	/// </summary>
	/// <param name="state">引导阶段</param>
	public bool Play(SystemStruct.NewbieState state)
	{
		GameObject uiParent = GameObject.FindGameObjectWithTag("UIParent");
		// Returns true whenever the UIParent object exists, even if state matches no case and the
		// comic is created without being started.
		bool IsPlay = false;
		if (uiParent)
		{
			IsPlay = true;
			Debug.Log(uiParent.name);
			Debug.Log(NetworkResources.GetInstance());
			Debug.Log(NetworkResources.GetInstance().UIBundle);
			Debug.Log(NetworkResources.GetInstance().UIBundle.Load("UIFourPic", typeof(GameObject)));
			// The prefab is loaded from the shared UI bundle and added as a child of uiParent; its
			// name is then set to the stage name.
			GameObject tmp = NGUITools.AddChild(uiParent, NetworkResources.GetInstance().UIBundle.Load("UIFourPic", typeof(GameObject)) as GameObject);
			switch (state)
			{
				case SystemStruct.NewbieState.Play4Pic1:
					tmp.GetComponent<FourPIcDemo>().Setp1();
					tmp.name = "Play4Pic1";
					break;
				case SystemStruct.NewbieState.Play4Pic2:
					tmp.GetComponent<FourPIcDemo>().SelectJiNiang();
					tmp.name = "Play4Pic2";
					break;
				case SystemStruct.NewbieState.Play4Pic3:
					tmp.GetComponent<FourPIcDemo>().ShowFourPicThree();
					tmp.name = "Play4Pic3";
					break;
			}
		}
		return IsPlay;
	}
	
	/// <summary>
	/// 过了教学关
	/// </summary>
	/// <param name="go">触发对象</param>
	private void TestFinish(GameObject go)
	{
		NGUITools.Destroy(allAlert);
		NewbieController.Instance.Callback();
	}
	
	
}
