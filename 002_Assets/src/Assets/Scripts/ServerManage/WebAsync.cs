/*
 * Each CheckForMissingURL call creates its own WebAsync and sends the request on a thread-pool
 * thread through one shared HttpClient. The coroutine polls the done flag once per frame and reads
 * text only after the worker has set it. In line mode, the worker queues each line under a lock,
 * and the main thread drains them into InitSystemData on each frame. The loading state goes to 1
 * before sending and to 2 before the callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;

/// <summary>
/// 异步网络请求：请求在线程池里发出，协程每帧查看是否已有结果，再把返回的文本交给回调。
/// 连不上服务器或服务器返回 HTTP 错误时，回调收到的文本是 HttpClass 认得的网络错误（含 "Failure"），被中止时是 "Aborted."。
/// </summary>
public class WebAsync
{
	static readonly HttpClient client = new HttpClient();

	CancellationTokenSource cancel = new CancellationTokenSource();

	//逐行下载时已收到、还没交给 InitSystemData 的行
	Queue<string> lines = new Queue<string>();

	string text;

	/// <summary>
	/// Set last, in finally, on every path of Send; volatile so that the polling coroutine sees the
	/// change.
	/// </summary>
	volatile bool done;

	//中止请求，停止下载（InitSystemData 在下载停滞时调用）
	public void Abort()
	{
		cancel.Cancel();
	}

	/// <summary>
	/// 发出请求并等到结果：post 不为空时以 application/x-www-form-urlencoded 方式 POST，否则 GET。
	/// showLoading 时请求期间显示等待界面（由 MusicController 在主线程里显示与关闭）。
	/// 有 stateCallback 时逐行下载：先把请求状态交给它，收到的每一行都放进 InitSystemData.DataList。
	/// </summary>
	public static IEnumerator CheckForMissingURL(string url, Action<string> callback, string post, bool showLoading = true, Action<RequestState> stateCallback = null)
	{
		WebAsync web = new WebAsync();
		bool byLine = stateCallback != null;
		if (showLoading && MusicController.Instance != null)
		{
			MusicController.Instance.showWebAsyncLoadingAlertState = 1;
		}
		if (byLine)
		{
			RequestState state = new RequestState();
			state.webRequest = web;
			// The state is handed over before the worker starts, so Abort can be called from the
			// very first frame.
			stateCallback(state);
		}
		ThreadPool.QueueUserWorkItem(delegate(object o) {
			web.Send(url, post, byLine);
		});
		while (!web.done)
		{
			if (byLine)
			{
				web.HandOnLines();
			}
			yield return null;
		}
		if (byLine)
		{
			// A final drain after done catches lines queued between the last poll and the end of
			// the response.
			web.HandOnLines();
		}
		if (showLoading && MusicController.Instance != null)
		{
			MusicController.Instance.showWebAsyncLoadingAlertState = 2;
		}
		callback(web.text);
	}

	//主线程：把收到的行交给 InitSystemData，每行算一行进度；请求中止后不再交
	void HandOnLines()
	{
		lock (lines)
		{
			// After Abort, any lines still queued are left undelivered.
			while (lines.Count > 0 && !cancel.IsCancellationRequested)
			{
				InitSystemData.DataList.Enqueue(lines.Dequeue());
				InitSystemData.CurrentLineCount += 1f;
			}
		}
	}

	//线程池：发出请求，读完返回的文本
	void Send(string url, string post, bool byLine)
	{
		HttpResponseMessage response = null;
		try
		{
			HttpRequestMessage request;
			if (string.IsNullOrEmpty(post))
			{
				request = new HttpRequestMessage(HttpMethod.Get, url);
			}
			else
			{
				request = new HttpRequestMessage(HttpMethod.Post, url);
				request.Content = new StringContent(post, Encoding.UTF8, "application/x-www-form-urlencoded");
			}
			try
			{
				// ResponseHeadersRead returns once headers arrive, so the body is then read as a
				// stream, line by line when needed.
				response = client.Send(request, HttpCompletionOption.ResponseHeadersRead, cancel.Token);
			}
			catch (Exception e)
			{
				// An exception after Cancel is reported as "Aborted."; any other exception becomes
				// ConnectFailure with its message.
				text = cancel.IsCancellationRequested ? "Aborted." : "Error: ConnectFailure (" + e.Message + ")";
				return;
			}
			if (!response.IsSuccessStatusCode)
			{
				text = "Error: HttpFailure (" + (int)response.StatusCode + " " + response.ReasonPhrase + ")";
				return;
			}
			//中止时关掉返回流，正在读的那一行随即出错
			using (cancel.Token.Register(response.Dispose))
			{
				try
				{
					StreamReader reader = new StreamReader(response.Content.ReadAsStream(), Encoding.UTF8);
					if (byLine)
					{
						StringBuilder sb = new StringBuilder();
						string line;
						while ((line = reader.ReadLine()) != null)
						{
							lock (lines)
							{
								lines.Enqueue(line);
							}
							// Each line is also collected with a trailing newline, so lines a and
							// b give "a\nb\n".
							sb.Append(line).Append('\n');
						}
						text = sb.ToString();
					}
					else
					{
						text = reader.ReadToEnd();
					}
				}
				catch (Exception e)
				{
					text = cancel.IsCancellationRequested ? "Aborted." : "Error: ReceiveFailure (" + e.Message + ")";
				}
			}
		}
		finally
		{
			if (response != null)
			{
				response.Dispose();
			}
			done = true;
		}
	}
}
