/*
 * Flies a dropped reward from where it fell to the matching menu counter icon, then adds the drop
 * count to that counter and tells the pet manager the drop is done. resource.Type 1 is a spar
 * drop, animated by DropAnimation with an icon chosen by star quality. Type 4 targets the coin
 * icon and every other type the box icon, both animated by BoxAnimation. The animation's callback
 * is showCallback, which updates the menu and releases this object.
 */
using UnityEngine;

///<summary>
///掉落 icon
///</summary>
public class Drop : GameBase {
	public DropInformation dropInfo;
	
	UISprite _dropIconSprite;
	private UISprite dropIconSprite{
		get{
			if(_dropIconSprite == null){
				_dropIconSprite = GetComponent<UISprite>();	
			}
			return _dropIconSprite;
		}
	}
	
	public void Show(){
		Vector3 endPos = GameUIController.instance.UIMenu.transform.localPosition;
		string target = "sparIcon";
		// Type must parse as an int; int.Parse throws otherwise, and showCallback parses it again.
		int type = int.Parse(dropInfo.resource.Type);
		//掉落金币蛋 或者金币
		switch(type){
		case 1:
			target = "sparIcon";
			break;	
		case 4:
			target = "coinIcon";
			break;
		default:
			target = "boxIcon";
			break;
		}
		
		Transform buttonIcon = sim.search(GameUIController.instance.UIMenu.transform, target);
		// Adds the icon's local position to its parent's and grandparent's, which holds only while
		// those levels are neither scaled nor rotated.
		endPos = buttonIcon.localPosition + buttonIcon.parent.localPosition + buttonIcon.parent.parent.localPosition;
		
		if( type == 1 ){
			DropAnimation anim = GetComponent<DropAnimation>();
			anim.endPos = endPos;
			anim.callback = showCallback;
			anim.Begin();
			
			int quality = int.Parse(dropInfo.resource.Star);
			// Stars up to 3, exactly 4, and 5 or more pick three different sprites.
			if(quality <= 3){
				dropIconSprite.spriteName = "010_niudantong";
			}else if(quality == 4){
				dropIconSprite.spriteName = "010_niudanyin";
			}else {
				dropIconSprite.spriteName = "010_niudanjin";
			}
			dropIconSprite.transform.localScale = 0.9f * Vector3.one;
			
		}else{
			BoxAnimation anim = GetComponent<BoxAnimation>();
			anim.endPos = endPos;
			anim.iconid = dropInfo.resource.Icon.ToString();
			anim.callback = showCallback;
			anim.Open();
		}
	}
	
	private void showCallback(){
		GameUIMenu thisGameUIMenu =GameUIController.instance.UIMenu.GetComponent<GameUIMenu>();
		// Uses the same type mapping as Show, so the counter that changes matches the icon the
		// drop flew to; dropCount must parse as an int.
		switch(int.Parse(dropInfo.resource.Type)){
			case 1:				
				thisGameUIMenu.changeSpar(int.Parse(dropInfo.dropCount));
				break;
			case 4:
				thisGameUIMenu.changeCoin(int.Parse(dropInfo.dropCount));
				break;
			default:
				thisGameUIMenu.changeBox(int.Parse(dropInfo.dropCount));
				break;
		}

		notifyGameController();
	}
	
	private void notifyGameController(){
		sim.release(transform);
		// Without a gameManager the object is still released, but the manager callback is skipped.
		if(GameController.instance.gameManager == null){
			return;	
		}
		GetPetManager().dropFinishCallback(this);
	}
	
}
