/*
 * Singleton that shows one reusable highlight quad on a pet's grid cell. The first Enter creates
 * and textures the quad, later calls reactivate it, and each call moves it to the pet's grid
 * position. Exit only hides it.
 */
using UnityEngine;

public class SkillHighlightState
{
    private GameObject Go;
    private Transform cacheTransform;

    private static SkillHighlightState instance;

    public SkillHighlightState()
    {
    }

    public void Enter(Pet pet)
    {
        // Pets of type 2 get no highlight, and any earlier highlight is left as it was.
        if (pet.mAttribute.PetType == 2)
        {
            return;
        }
        if (Go == null)
        {
            Go = ResourceCenter.create("moveHint","skillHightLight");
            cacheTransform = Go.transform;
            cacheTransform.renderer.material.mainTexture = ResourceCenter.createTexture("highlight");

            cacheTransform.localScale = 240 * Vector3.one;

            cacheTransform.name = "skillHighlight";
        }
        else
            Go.SetActive(true);
        cacheTransform.position = pet.grid.mAttribute.position;
    }

    public void Exit()
    {
        if(Go != null)
            Go.SetActive(false);
    }

    public void release()
    {
        instance = null;
    }
    public static SkillHighlightState GetInstance()
    {
        if (instance == null)
        {
            instance = new SkillHighlightState();
        }
        return instance;
    }
}
