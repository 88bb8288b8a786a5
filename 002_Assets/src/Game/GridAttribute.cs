/*
 * Holds per-cell state for a Grid: the pet-occupancy flag, fog, obstacle type, art entries and the
 * special events placed on the cell. The flagFog setter passes the fog state on to the occupying
 * pet once the back-link to the grid has been set.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridAttribute {
	public Grid               grid;
	private bool              _flagFog;
	public bool               flagPet;
	public Vector3            position;
	public FogElement         fog;
	public EObstacleType      obstacleType;
	public List<ArtStruct>    artInfos;
	public List<AbstractSpecialEvent> specialEvents;

	public GridAttribute() {
		flagFog                 = false;
		flagPet                 = false;
		specialEvents           = new List<AbstractSpecialEvent>();
        obstacleType            = EObstacleType.none;
	}
	
	/// <summary>
	/// The index comes from the direction, and a boss adds 8, so artInfos must store each boss
	/// entry 8 places after its normal entry.
	/// </summary>
	public ArtStruct calculateArtStruct(EDirection direction, EBossType boss = EBossType.normal) {
		int index             = new DirectionClass().directionToInt(direction);
        if (boss == EBossType.boss) {
			index            += 8;
		}
        return artInfos[index];
	}
	
	public bool flagFog {
		get {
			return _flagFog;
		} set {
			_flagFog = value;
            // Before Grid.Start sets the back-link, or when the cell is empty, the value is only
            // stored.
            if (grid == null) return;
            if (grid.pet == null) return;
            grid.pet.isAroundFog    = _flagFog;
		}
	}
}
