/*
 * Owns the per-fight pet, grid, weather and special-event managers, which the constructor creates.
 * It drives sub-level setup and the per-frame update. GameInit clears events, rebuilds grid
 * occupancy flags and pet terrain bonuses, loads the sub-level and resets the random seed. The
 * first screen then builds grids, pets, monsters, weather and events; later screens keep the
 * existing grids and pets, place new monsters and refresh the weather. GameUpdate stops once the
 * game is over and, by fight mode, also steps replay or network communication. release tears the
 * managers down and nulls them, so no other method can be used after it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : ApplicationBase {
	public  PetManager                 petManager;
	public  GridManager                gridManager;
	public  WeatherController          weatherController;
	public  SpecialEventController     eventController;
	public  bool                       enableCloseup = true;
	
	public GameManager() {
		petManager                     =  new PetManagerState();
		gridManager                    =  new GridManager();
		weatherController              =  new WeatherController();
		eventController                =  new SpecialEventController();
	}
	
	public void GameUpdate() {
		if (GameController.instance.GameState == EGameState.GameOver) {
			return;
		}
		petManager.updateProcedure();
		TimeScaleState.GetInstance().Excute();
		if (GameController.instance.FightMode == EFightMode.VIDEO ||GameController.instance.FightMode == EFightMode.PVEVIDEO) {
			Video.instance.update();
		} else if (GameController.instance.FightMode == EFightMode.PVP) {
			Communication.instance.update();
		}
	}

	public void GameInit() {
        eventController.removeEvents();
		// Clears every grid's flagPet and then re-marks the grid of each existing pet, so the
		// random placements below treat only cells that hold pets as occupied.
		resetFlag();
		resetPropertyTerrain();
		Cloud.instance.initSubLevel();
		// The reset comes before every randomGetEmptyGrid call made in this method, and those
		// calls draw from AppRandom.rand.
		AppRandom.resetSeed();
        Environments.instance.SetFloorBG();
		if (Cloud.instance.isFirstScreen()) {
			CreateGrid();
			CreatePet();
			CreateMonster();
            CreateWeather();
			CreateEvent();
			return;
		} else {
			// An is_init of "1" makes monsters keep the initStation they were given; otherwise
			// CreateMonster picks a random empty grid for each one.
			bool init        = Cloud.instance.subLevelInformation().is_init == "1";
			RestorePetPosition(init);
			CreateMonster(init);
			CreateEvent();
			// On later screens the existing weather is updated instead of created again.
			weatherController.updateWeather();
		}
	}

	public void CreateWeather() {
		WeatherAttribute weather = Cloud.instance.getWeatherInformation();
		if (weather != null) {
		    AbstractWeather weatherState = weatherController.createWeather(weather);
		    petManager.addWeather(weatherState);		
		}
	}

	public void ChangeWeather(WeatherAttribute weather) {
        if (weather != null)
        {
            // Old weather is removed from both the pet manager and the controller before the new
            // state is created and attached. A null weather leaves the current weather unchanged.
            petManager.clearWeather();
            weatherController.removeWeather();
            AbstractWeather weatherState = weatherController.createWeather(weather);
            petManager.addWeather(weatherState);
        }
	}
	
	public void CreateEvent() {
		foreach (EventAttribute e in Cloud.instance.getEventInformation()) {
			// A LimitStation of -1 means any empty grid. Because randomGetEmptyGrid skips grids
			// that already hold events, two random events never share a grid. An event is dropped
			// if its grid does not exist or is flagged as holding a pet.
			Grid grid = e.LimitStation == -1 ? gridManager.randomGetEmptyGrid() : gridManager.getGrid(e.LimitStation);
			if (grid == null || grid.mAttribute.flagPet) {
				continue;
			}
			eventController.createSpecialEvent(grid, e);
		}
	}
	public AbstractSpecialEvent SummonEvent(EventAttribute attribute) {
		Grid grid = gridManager.getGrid(attribute.SummonedStation);
		AbstractSpecialEvent baseitem =null;
		// A summoned event replaces any events already on its grid. SummonedStation must be a
		// valid grid number, because the grid is used without a null check.
		if(grid.mAttribute.specialEvents.Count!=0)
		{
			eventController.removeEventOfGrid(grid);
		}
		baseitem = eventController.createSpecialEvent(grid,attribute);
		return  baseitem;
	}
	
	private void CreateGrid() {
		List<Vector3> positions = Map.GridPositions();
		gridManager.createGrids(positions);
	}
	
	private void CreatePet() {
        petManager.createPets(Cloud.instance.getPetInformation());
	}

	public Pet CreatePet(PetInformation info) {
		return petManager.createPet (info);
	}

	private void CreateMonster(bool init = false) {
		List<PetInformation> monsters = Cloud.instance.getMonsterInformations();
		// Limited mode: each monster goes to its LimitStation, or to a random empty grid when that
		// is -1. The grid is flagged right away so that the next random pick cannot return it.
		if (Cloud.instance.isLimitMonsterStation) {
			List<PetInformation> originMonsters = new List<PetInformation>();
			for (int i = 0; i < monsters.Count; i++) {
				PetInformation info = monsters[i];
				if (info.LimitStation != -1) { info.initStation = info.LimitStation; } 
				else { info.initStation = gridManager.randomGetEmptyGrid().gridNum; }
				Grid grid = gridManager.getGrid(info.initStation);
				grid.mAttribute.flagPet = true;
                Debug.Log(grid.gridNum + " " + grid.mAttribute.flagPet);
				originMonsters.Add(info);
			}
			petManager.createPets(originMonsters);
        } else if (Cloud.instance.isFirstScreen()) {
            petManager.createPets(monsters);
		} else {
			List<PetInformation> flash = new List<PetInformation>();
			for (int i = 0; i < monsters.Count; i++) {
				PetInformation info = monsters[i];
				// Each random grid is flagged before the next draw, so two monsters never get the
				// same cell. With init true, the stored initStation is kept.
				if (!init) {
					Grid grid = gridManager.randomGetEmptyGrid();
					grid.mAttribute.flagPet = true;
					info.initStation = grid.gridNum;				
				}
				flash.Add(info);
			}
			petManager.createPets(flash);
			flash.Clear();
		}
	}
	
	public void RestorePetPosition(bool init = false) {
		petManager.RestorePetPosition(init);
		resetPropertyTerrain();
	}

	public void updatePetGridTable(Grid newGrid, Pet pet, EDirection direction = EDirection.none) {
		// Nothing happens for a null target, a pet with no grid, or a move to the pet's current
		// grid.
		if (newGrid == null || pet.grid == null || newGrid.gridNum == pet.grid.gridNum) {
			return;
		}
		// The old cells are cleared before pet.grid is reassigned and the new cells are filled
		// after it, so each loop reads BossGrids for a different pet.grid.
		foreach (Grid grid in pet.BossGrids) {
            grid.pet = null;
		}
		pet.grid = newGrid;
        foreach (Grid grid in pet.BossGrids)
        {
            grid.pet = pet;
            // Setting grid.pet also sets that grid's flagPet through the Grid.pet setter.
            triggerEventOnGrid(grid);
        }
        pet.adjustAngle(direction, true, false);
	}

	private void triggerEventOnGrid(Grid grid) {
		foreach (AbstractSpecialEvent e in grid.mAttribute.specialEvents) {
            // Only events of types 6, 2, 3 and 5 are queued to fire when a pet enters the grid;
            // other types are ignored here.
            if (e.mAttribute.type == 6 || e.mAttribute.type == 2 || e.mAttribute.type == 3 || e.mAttribute.type == 5)
            {
                ApplicationBase.GetPetManager().addEventsWillTrigger(e);
            }
		}
	}
	
	private void resetPropertyTerrain() {
		foreach (Pet pet in petManager.getPets()) {
			pet.mAttribute._terrainAdditionalProperty.Clear();
		}
	}
	
	private void resetFlag() {
		foreach (Grid grid in gridManager.getGrids()) {
			grid.mAttribute.flagPet = false;
		}
		foreach (Pet pet in petManager.getPets()) {
			// Every pet must have a grid here, because the grid is used without a null check.
			pet.grid.mAttribute.flagPet = true;
		}
	}

	/// <summary>
	/// Each controller is released before its reference is nulled, and ApplicationBase.release runs
	/// last.
	/// </summary>
	public void release() {
		weatherController.release();
		eventController.release();
		petManager.release();
		petManager                     =  null;
		gridManager.release();
		weatherController              =  null;
		eventController                =  null;
		gridManager                    =  null;
		ApplicationBase.release();
	}
}
