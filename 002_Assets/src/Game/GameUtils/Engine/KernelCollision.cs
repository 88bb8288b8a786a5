/*
 * Reacts to trigger hits on a pet. Objects named event may start a special event and stop the
 * pet's movement. Objects whose name contains grid update the pet's tempGrid, its terrain
 * properties and the combo.
 */
using UnityEngine;

public class KernelCollision : GameBase {

	private Pet pet;

	private void Start()
	{
		pet = GetComponent<Pet>();
	}

	private void OnTriggerEnter(Collider other) {
		collisionOperation(other.gameObject.transform);
	}

	void collisionOperation(Transform ts){
		if(ts.name == "event"){
			isCollisionTornado(ts);
		}
		if(ts.name.Contains("grid")){
			collisionGrid(ts);
		}

	}
	
	private bool isCollisionTornado(Transform otherTS)
	{
		Transform ts = otherTS;
		AbstractSpecialEvent special = ts.GetComponent<AbstractSpecialEvent> ();
		// Every check must pass: the pet is not already in the tornado state, there is a special
		// event of type 4, and its grid is among the pet's allowed indices.
		if(pet.IsInTordano)	return false;
		if(special == null) return false;
		if(special.mAttribute.type!=4) return false;
		if(pet == null || pet.CanStayIndex == null)	return false;
		if (!pet.CanStayIndex.Contains (special.mAttribute.grid.gridNum))
			return false;
		special.triggerEvent ();
		transform.GetComponent<BaseMovement>().ForceStop(special.mAttribute.grid);
		return true;
	}

	private void collisionGrid(Transform grid){
		Grid g = grid.parent.GetComponent<Grid>();
		if(pet == null || pet.CanStayIndex == null || g == null)	return;
		// For summonGnome pets only the target grid goes on to the full handling; other allowed
		// grids just set tempGrid and skip the combo update.
		if(pet.mAttribute.PetType == (int)ECharacterType.summonGnome){
			if(pet.TargetGrid == null)	return;
			if(g.gridNum!=pet.TargetGrid.gridNum){
				if(pet.CanStayIndex.Contains(g.gridNum))pet.tempGrid = g;
				return;
			}
		}
		if(pet.CanStayIndex.Contains(g.gridNum) || g.gridNum == pet.grid.gridNum){
			pet.tempGrid = g;
			collisionPropertyTerrian(pet,g);
		}else
		{
			pet.tempGrid = null;
		}
		GetPetManager().updateCombo(pet.mAttribute.PetType);
	}

	void collisionPropertyTerrian (Pet pet, Grid grid)
	{
		pet.mAttribute._terrainAdditionalProperty.Clear ();
		foreach (AbstractSpecialEvent e in grid.mAttribute.specialEvents) {
			if (e.mAttribute.type != 5)
				continue;
			pet.mAttribute._terrainAdditionalProperty.Add (e.mAttribute.param.ToString ());
		}
	}
}
