/*
 * Shows an animated tutorial hand over a clickable button. The Show flags choose which gesture
 * hint is visible (press, move or double click), and SetState rebuilds the hand, Q1 and Q2 tweens
 * to match. Each Set method switches to one gesture and reapplies the state; clicking ClickBtn
 * runs NewbieExecuteFN and then destroys the whole hand object.
 */
using UnityEngine;

public class NewbieHandController : MonoBehaviour {

	public delegate void NewbieDelegate();
	/// <summary>
	/// Optional action run once, on the click, before the hand is destroyed.
	/// </summary>
	public NewbieDelegate NewbieExecuteFN;
	public Transform HandPos;
	public GameObject ClickBtn;
	public GameObject Hand;
	public GameObject HandSprite;
	public GameObject Q1;
	public GameObject Q2;
	public GameObject On_Press;
	public GameObject On_Move;
	public GameObject On_DoubleClick;
	public GameObject DirectionArrow;
	public bool ShowPress;
	public bool ShowMove;
	public bool ShowDoubleClick;
	public bool FlipX;

	// Use this for initialization
	void Start () {
		SetState();
	}

	private void SetState(){
		// Assigning onClick replaces any earlier handler, so repeated SetState calls do not stack
		// click handlers.
		UIEventListener.Get(ClickBtn).onClick = ClickEvent;

		NGUITools.SetActive(On_Press, ShowPress);

		NGUITools.SetActive(On_Move, ShowMove);

		NGUITools.SetActive(On_DoubleClick, ShowDoubleClick);

		// Mirrors the hand sprite horizontally; nothing here resets the scale when FlipX is false.
		if(FlipX){
			HandSprite.transform.localScale = new Vector3(-1,1,1);
		}

		// Each old tween is destroyed before a new one is added, so every SetState ends with one
		// tween of each kind using the new settings.
		TweenRotation rot = Hand.GetComponent<TweenRotation>();
		if(rot != null){
			Destroy(rot);
		}
		rot = Hand.AddComponent<TweenRotation>();
		rot.duration = 0.5f;
		rot.from = Vector3.zero;
		rot.to = new Vector3(0,0,4);

		// Press and move hints play the rotation once; a plain click or a double click keeps it
		// swinging back and forth.
		if(ShowPress || ShowMove){
			rot.style = UITweener.Style.Once;
		}else{
			rot.style = UITweener.Style.PingPong;
		}

		TweenScale scaleQ1 = Q1.GetComponent<TweenScale>();
		if(scaleQ1 != null){
			Destroy(scaleQ1);
		}
		scaleQ1 = Q1.AddComponent<TweenScale>();
		scaleQ1.duration = 0.5f;
		scaleQ1.from = Vector3.one;
		scaleQ1.to = new Vector3(0.4f,0.4f,0.4f);
		// The Q1 scale and alpha tweens and the Q2 alpha tween play once only for the move hint;
		// otherwise they pulse.
		if(ShowMove){
			scaleQ1.style = UITweener.Style.Once;
		}else{
			scaleQ1.style = UITweener.Style.PingPong;
		}

		TweenAlpha alphaQ1 = Q1.GetComponent<TweenAlpha>();
		if(alphaQ1 != null){
			Destroy(alphaQ1);
		}
		alphaQ1 = Q1.AddComponent<TweenAlpha>();
		alphaQ1.duration = 0.5f;
		alphaQ1.from = 0;
		alphaQ1.to = 1;
		if(ShowMove){
			alphaQ1.style = UITweener.Style.Once;
		}else{
			alphaQ1.style = UITweener.Style.PingPong;
		}

		TweenAlpha alphaQ2 = Q2.GetComponent<TweenAlpha>();
		if(alphaQ2 != null){
			Destroy(alphaQ2);
		}
		alphaQ2 = Q2.AddComponent<TweenAlpha>();
		alphaQ2.duration = 0.5f;
		alphaQ2.from = 1;
		alphaQ2.to = 0;
		if(ShowMove){
			alphaQ2.style = UITweener.Style.Once;
		}else{
			alphaQ2.style = UITweener.Style.PingPong;
		}

	}

	/// <summary>
	/// The four Set methods each turn on at most one gesture flag and then call SetState.
	/// </summary>
	public void SetClick(){
		ShowPress = false;
		ShowMove = false;
		ShowDoubleClick = false;
		SetState();
	}

	public void SetPress(){
		ShowPress = true;
		ShowMove = false;
		ShowDoubleClick = false;
		SetState();
	}

	public void SetMove(){
		ShowPress = false;
		ShowMove = true;
		ShowDoubleClick = false;
		SetState();
	}

	public void SetDoubleClick(){
		ShowDoubleClick = true;
		ShowPress = false;
		ShowMove = false;
		SetState();
	}

	public void ClickEvent(GameObject go){
		if(NewbieExecuteFN != null){
			NewbieExecuteFN();
		}
		// The hand is single-use: its whole GameObject is removed after the click.
		NGUITools.Destroy(gameObject);
	}



}
