/*
 * Two seconds after start, flies a reward icon to (380,-75) when IsIcon is set, or to (-120,278)
 * otherwise, and then destroys it. Setting IsMove to false leaves it in place until IconMove or
 * CoinMove is called.
 */
using UnityEngine;

public class GetItemIcons : MonoBehaviour 
{
	public UIEventListener Icons;
	public UILabel IconNums;
	public bool IsIcon;
	public bool IsMove = true;

	void Start ()
	{
		if(IsMove)
		{
			if(IsIcon)
			{
				Invoke("IconMove",2.0f);
			}
			else
			{
				Invoke("CoinMove",2.0f);
			}
		}
	}

	public void IconMove()
	{
		Icons.gameObject.collider.enabled = false;
		TweenPosition tp = (TweenPosition)gameObject.AddComponent("TweenPosition");
		TweenPosition.Begin(gameObject,0.8f,new Vector3(380,-75,0));
		EventDelegate.Add(tp.onFinished,DestroySelf);
	}

	public void CoinMove()
	{
		Icons.gameObject.collider.enabled = false;
		TweenPosition tp = (TweenPosition)gameObject.AddComponent("TweenPosition");
		TweenPosition.Begin(gameObject,0.8f,new Vector3(-120,278,0));
		EventDelegate.Add(tp.onFinished,DestroySelf);
	}

	private void DestroySelf()
	{
		if(!IsIcon)
		{
			// Coin rewards add the label's number to the stored coin string, so a label of 50 and
			// coins of 120 give 170; both must be plain integers or int.Parse throws.
			int addCoin = int.Parse(IconNums.text);
			int nowCoin = addCoin + int.Parse(PlayerConfig.UserBasic.user_coins);
			PlayerConfig.UserBasic.user_coins = nowCoin.ToString();
			MainSceneContoller.Instance.BindPlayerInfo();
		}
		Destroy(gameObject);
	}

}
