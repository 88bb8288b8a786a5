/*
 * Spawns a grid's fog prefab 20% of the way from the grid toward the main camera, named by grid
 * number, scaled 0.9, with particles ignoring time scale.
 */
using UnityEngine;

public class FogElement : GameBase {
    public static FogElement create(Grid grid) {
        GameObject element = ResourceCenter.create("Fog");
        Vector3 temp = Vector3.Lerp(grid.mAttribute.position, Camera.main.transform.position, 0.2f);
        element.transform.localPosition = temp;
        element.name = "fog" + grid.gridNum;
        element.transform.localScale = Vector3.one*0.9f;
        FogElement fog = element.AddComponent<FogElement>();
        TimeScaleState.GetInstance().ignoreParticlesTimeScale(element.transform);
        return fog;
    }
}
