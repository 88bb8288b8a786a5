/*
 * Shows one floating attack-damage number over a pet, reuses the same label on every call, and
 * pops it to 1.5 scale and back. Nothing is shown during data sync, in fog, or while the pet is
 * invisible. hide deactivates the label after 0.3 seconds, and release frees it.
 */
using UnityEngine;

///<summary>
///攻击统计
///</summary>
public class ATKStatistics : GameBase {
	protected UILabel atkLabel;
	
	public void show(AbstractPet p,BattleValue.ReturnValue atk,int petIndex,int atkIndex){
		if( GameController.instance.isDataSynchroning ){
			return;
		}
		//隐藏状态不显示
		if( p.isAroundFog ){
			return;
		}
		if(p.mAttribute.isStateInvisible){
			return ;	
		}
		
		//攻击输出统计
		if(petIndex >= atk.AtkList.Count){
			petIndex = atk.AtkList.Count -1 ;	
		}
		if(atkIndex >= atk.AtkList[petIndex].i_Atk.Count){
			atkIndex = atk.AtkList[petIndex].i_Atk.Count - 1;
		}
		
		int atkValue = atk.AtkList[petIndex].i_Atk[atkIndex];
		if( atkLabel == null){
			// Created once; later calls move and relabel this same label.
			atkLabel = Label.create(atkValue.ToString()).GetComponent<UILabel>();
		}
		
		atkLabel.transform.localPosition = Physics3D.worldToNGUI( p.transform.localPosition );
		atkLabel.gameObject.SetActive(true);
		atkLabel.text = atkValue.ToString();
		atkstatisticsScaleBig();
	}
	
	public void hide(){
		Invoke("releaseDelay",0.3f);
	}
	
	private void releaseDelay(){
		if(atkLabel == null){
			return;	
		}
		atkLabel.gameObject.SetActive(false);
	}
	
	
	private void atkstatisticsScaleBig(){
		if( atkLabel == null ){
			return ;	
		}
		// Grows over 0.2 seconds, then atkstatisticsScaleSmall shrinks it from whatever scale it
		// reached back to 1.
		Animation3D.scale(atkLabel.transform,Vector3.one ,Vector3.one * 1.5f,0.2f,"atkstatisticsScaleSmall",gameObject);
	}
	
	private void atkstatisticsScaleSmall(){
		if( atkLabel == null ){
			return ;	
		}
		Animation3D.scale(atkLabel.transform,atkLabel.transform.localScale,Vector3.one,0.2f,null);
	}
	
	public void release(){
		if(atkLabel != null){
			MemoryManager.release(atkLabel.gameObject);	
		}
	}
}
