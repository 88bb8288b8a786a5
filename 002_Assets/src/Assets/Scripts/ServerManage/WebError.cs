/*
 * Restarts the named coroutine on WebRequestObject, either at Start or on click. Auto mode removes
 * only this component, while click mode destroys the whole alert object.
 */
using UnityEngine;

/// <summary>
/// 网络请求出错后重新请求：点出错提示框的按钮（或自动）重新开始出错的那个请求协程
/// </summary>
public class WebError : MonoBehaviour
{
	//发出请求的脚本
	public MonoBehaviour WebRequestObject;

	//请求协程的名字
	public string WebRequestMethod;

	//出错提示框上的重试按钮
	public UIEventListener clickEvent;

	//自动重新请求，不等点击
	public bool autoDelegate;

	void Start()
	{
		if (autoDelegate)
		{
			Reconnect(null);
		}
		else
		{
			clickEvent.onClick = Reconnect;
		}
	}

	void Reconnect(GameObject go)
	{
		WebRequestObject.StartCoroutine(WebRequestMethod);
		if (autoDelegate)
		{
			Destroy(this);
		}
		else
		{
			//关掉出错提示框
			Destroy(gameObject);
		}
	}
}
