using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 发请求的不是 MonoBehaviour 时（Cloud、Recorder）替它接住出错后的重新请求：WebError 按名字开始这里的 send 协程，把请求再发一次；
/// 挂在场景里一个新物体上，随场景切换销毁
/// </summary>
public class Resend : MonoBehaviour
{
	//再发一次的请求协程
	private Func<IEnumerator> request;

	public static Resend Of(Func<IEnumerator> request)
	{
		Resend resend = new GameObject("Resend").AddComponent<Resend>();
		resend.request = request;
		return resend;
	}

	private IEnumerator send()
	{
		return request();
	}
}
