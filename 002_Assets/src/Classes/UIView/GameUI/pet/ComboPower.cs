/*
 * Shows a reusable "x power" combo label over a pet, created on first use. On each show it
 * alternates the label's bitmap font between the first two FontTable fonts, then scales the label
 * up and back. The label is hidden at once when the pet has at most one attacker, and nothing
 * happens during data sync.
 */
using UnityEngine;

///<summary>
///连击威力
///</summary>
public class ComboPower : GameBase {
	public GameObject comboPowerObj;
	protected UILabel atkLabel;
	private int counter = 0;
	
	public void show(AbstractPet pet,float power){
		if( GameController.instance.isDataSynchroning ){
			return;
		}
		if( comboPowerObj == null){
			comboPowerObj = Label.createComboPower("X ");
			atkLabel = (sim.search(comboPowerObj.transform, "comboPower") as Transform).GetComponent<UILabel>();
		}
		
		comboPowerObj.transform.localPosition = Physics3D.worldToNGUI( pet.transform.localPosition );
		comboPowerObj.gameObject.SetActive(true);
		atkLabel.text = "x" + power.ToString();
		// One attacker or none is no combo, so the label is hidden, even though its text was set
		// and the scale animation below still runs.
		if(pet.attackers.Count<= 1){
			comboPowerObj.gameObject.SetActive(false);
		}
		combopowerScaleBig();
	}
	
	public void releaseComboPower(){
		if( GameController.instance.isDataSynchroning ){
			return;
		}
		comboPowerObj.SetActive(false);
	}
	
	private void combopowerScaleBig(){
		if( atkLabel == null ){
			return ;	
		}
		
		// counter goes 0, 1, 0, 1, so consecutive shows alternate between fonts 0 and 1.
		counter %= 2;
		atkLabel.bitmapFont = FontTable.instance.fonts[counter];
		counter++;
	
		Animation3D.scale(comboPowerObj.transform,Vector3.one ,Vector3.one * 1.5f,0.2f,"combopowerScaleSmall",gameObject);
	}
	
	private void combopowerScaleSmall(){
		if( atkLabel == null ){
			return ;	
		}
		// Shrinks back to scale 1 over 0.4 seconds, with no callback.
		Animation3D.scale(comboPowerObj.transform,atkLabel.transform.localScale,Vector3.one,0.4f,null);
	}
	
	private void scaleSmallFinish(){
		comboPowerObj.SetActive(false);
	}
	
	public void release(){
		if(comboPowerObj == null){
			return;	
		}
		MemoryManager.release(comboPowerObj);
	}
}
