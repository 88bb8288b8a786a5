/// <summary>
/// 逐行下载（系统数据）的请求状态，WebAsync 开始下载时交给调用者
/// </summary>
public class RequestState
{
	//正在下载的请求，Abort() 停止下载
	public WebAsync webRequest;
}
