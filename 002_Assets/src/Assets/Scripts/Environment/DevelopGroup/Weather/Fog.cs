/*
 * Fog weather: show puts a FogElement over every grid, and updateElements hides fog on some grids
 * and shows it on the rest, mirroring that in each grid's flagFog. A grid is cleared when it holds
 * a pet with any non-null boss grid, or when such a pet can attack it. Start runs the first update
 * after show has already created the elements; updateWeather and updateWeatherDelay recompute
 * later, and clearWeather schedules the elements for destruction.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Fog : AbstractWeather {
    
    /// <summary>
    /// Rebuilt on every update; grids listed here get no fog.
    /// </summary>
    List<Grid> invisibleElementGrids = new List<Grid>();
    
    public override void show() {
        base.show();
        createElements();
    }
    
    void Start() {
        updateElements();
    }
    
    public override void updateWeather() {
        base.updateWeather();
        updateElements();
    }
    
    public void updateWeatherDelay() {
        // Defers the recompute by one frame via Invoke.
        Invoke("updateElements", Time.deltaTime);
    }
    
    void getInvisibleElements() {
        invisibleElementGrids.Clear();
        List<Pet> pets = GetPetManager().getPets();
        foreach (Pet pet in pets) {
            foreach (Grid bossGrid in pet.BossGrids) {
                // Uses Unity's object-to-bool test, so destroyed or missing boss grids are
                // skipped.
                if (bossGrid) {
                    invisibleElementGrids.Add(GetGrid(pet.grid.gridNum));
                    List<int> visibleGrids = GameBase.analysis.gridsCanAttack(pet, pet.grid.gridNum);
                    foreach (int i in  visibleGrids) {
                        Grid visibileGrid = GetGrid(i);
                        if (!invisibleElementGrids.Contains(visibileGrid)) {
                            invisibleElementGrids.Add(visibileGrid);
                        }
                    }
                }
            }
        }
    }
    
    void updateElements() {
        getInvisibleElements();
        List<Grid> grids = GetGridManager().getGrids();
        foreach (Grid g in grids) {
            if (invisibleElementGrids.Contains(g)) {
                g.mAttribute.flagFog = false;
                sim.setVisiable(g.mAttribute.fog.transform, false);
            }else {
                g.mAttribute.flagFog = true;
                sim.setVisiable(g.mAttribute.fog.transform, true);
            }
        }
    }
    
    void createElements() {
        List<Grid> grids = GetGridManager().getGrids();
        foreach (Grid g in grids) {
            FogElement element = FogElement.create(g);
            g.mAttribute.fog = element;
        }
    }
    
    public override void clearWeather() {
        base.clearWeather();
        List<Grid> grids = GetGridManager().getGrids();
        foreach (Grid g in grids) {
            // The null check makes a second call a no-op for grids already cleared.
            if (g.mAttribute.fog != null) {
                g.mAttribute.fog.gameObject.AddComponent<DestroySelf>().delTime = 0;
            }
            //不要操作destroy 因为可能会多次调用
            g.mAttribute.fog = null;
            g.mAttribute.flagFog = false;
        }
    }
    public override void release() {
        clearWeather();
        base.release();
    }
}
