/*
 * Builds a scripted tutorial move: the monster on the tutorial's petGrid goes to
 * Tutorial.instance.param.
 */
using System.Collections.Generic;

public class TutorialAI : ApplicationBase {
	
	public List<int> monsterAI(){
		List<int> monsterAI = new List<int>();
		// Monster index 0 stays the default when no monster stands on petGrid.
		monsterAI.Add(0);
		monsterAI.Add(1); 
		
		int index = 0;
		
		foreach(Pet pet in GetPetManager().getMonsters()){
			//找到要攻击的对方宠物
			if(pet.grid.gridNum == Tutorial.instance.petGrid){
				monsterAI[0] = index;
				break;
			}
			index++;
		}
		monsterAI[1] = Tutorial.instance.param;
		return monsterAI;
	}
}
