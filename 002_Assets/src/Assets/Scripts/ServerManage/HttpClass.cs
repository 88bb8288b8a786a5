using UnityEngine;
using System;

using Boomlagoon.JSON;
    
public class HttpClass : MonoBehaviour
{
    public HttpClass(){
    
    }
    
    public static string[] FilterPostString(string url,string postString=null,bool showLoading=false){
		string[] arr=new string[2];
        
        if(!string.IsNullOrEmpty(postString))
        {
            //把主机名称去掉，分离出M、C、A
            string[] split=url.Split('/');
            //md5(uid.model.action.secretkey) 加密后的校验
            string strCode=SystemTools.MDFive(PlayerConfig.UserID+split[3]+split[4]+PlayerConfig.ClientKey);
            
            int isAndroid=0;
            #if UNITY_ANDROID
                #if UNITY_EDITOR
                    isAndroid=0;
                #else
                    isAndroid=2;
                #endif
            #elif UNITY_IPHONE
                isAndroid=1;
            #else
                isAndroid=0;
            #endif
            
            postString+="&v=a0.3.0";
            postString=postString+ "&code="+strCode;    
            postString=postString+ "&t="+isAndroid.ToString()+SystemTools.GetSystemTimestamp().ToString();
            Debua.TORVEFEN("Http post : "+url);
        }
               
        arr[0] = url;
        arr[1] = postString;
		return arr;
	}
    
    public static string WebReturnDelegateString(string text,MonoBehaviour mono,string method_name){
		if(string.IsNullOrEmpty(text) || text=="Aborted." || text.Contains("ConnectFailure") || text.Contains("unreachable")  || text.Contains("Failure") || text.Contains("Exception"))
        {
         	AlertController.WebErrorPop (mono,method_name);
			return null;
        }
        else if(text.Contains("ReceiveFailure"))
		{
			AlertController.WebErrorAutoConnect (mono,method_name);
			return null;
		}
        else if(text.Contains("error")==true)
		{
			AlertController.WebErrorPop (mono,method_name);	
		}
		AlertController.CancelWaiting ();
        return text;
	}
    
    
    
	public static JSONObject WebReturnDelegate(string text,MonoBehaviour mono,string method_name){
		JSONObject json=null;
        if(!text.Contains("{") || !text.Contains("}"))
        {
         	AlertController.WebErrorPop (mono,method_name);
			return null;
        }
		else if(string.IsNullOrEmpty(text) || text=="Aborted." || text.Contains("ConnectFailure") || text.Contains("NameResolutionFailure") || text.Contains("unreachable")  || text.Contains("Exception"))
		{
			AlertController.WebErrorPop (mono,method_name);
			return null;
		}
		else if(text.Contains("ReceiveFailure"))
		{
			AlertController.WebErrorAutoConnect (mono,method_name);
			return null;
		}
		
		//如果有一个报错了，就要显示全部通信都发生错误，以错误级别进行重登            
		json=JSONObject.Parse(text);
		if(json.ContainsKey("error")==true)
		{
			UIClass.ErrorCode=int.Parse(json.GetNumber("error").ToString());
        
			if(json.GetNumber("error")==1)
			{
				if(json.ContainsKey("msg"))
		    		AlertController.ErrorBtn(json["msg"].Str,null);
           		return null;
			}
			else if(json.GetNumber("error")>1)
			{
				if(json.ContainsKey("msg"))
				{
                    UnityEngine.Debug.LogError(json["msg"].Str);
                    
					if(json.GetNumber("error")==2){
						AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][13],new UIEventListener.VoidDelegate(MusicController.Instance.ServerError));
                        return null;
					}
					else if(json.GetNumber("error")>4000)
					 	AlertController.ErrorBtn(json["msg"].Str,new UIEventListener.VoidDelegate(MusicController.Instance.ServerError));
					 else if(json.GetNumber("error")>3000)//如果是绑定不同，超时，或者其他验证失败类的错误，就要直接全部退出重登
					{
						PlayerConfig.ResetPlayerInfo();		
						UIClass.resetAllParams();
						PlayerPrefs.SetInt("RememberLoginState",0);
						if(json.GetNumber("error")==3002)
							AlertController.ErrorBtn(ChineseConfig.ServerReturnErrorInfo[UIClass.LanguangType][0],new UIEventListener.VoidDelegate(MusicController.Instance.ServerError));
						else
					    	AlertController.ErrorBtn(json["msg"].Str,new UIEventListener.VoidDelegate(MusicController.Instance.ServerError));
					}
				    else
						AlertController.ErrorBtn(json["msg"].Str,null);
				}
				else
					AlertController.WebErrorPop (mono,method_name);

				return null;
			}
		}
        

		AlertController.CancelWaiting ();
        return json;
	}
    
    
    //检查当前设备的网络状况
    public static int CheckNetworkState(){
		int ns=-1;
		
		switch (Application.internetReachability)
		{
			case NetworkReachability.NotReachable:
				// Network is not reachable
				break;
			case NetworkReachability.ReachableViaCarrierDataNetwork:
				// Network is reachable via carrier data network
				ns=2;
				break;
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				// Network is reachable via WiFi or cable
				ns=0;
				break;
		}
		
		return ns;
	}
}
