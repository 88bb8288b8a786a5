/*
 * Pops up floating text at a pet's screen position. The pet overloads skip state-invisible pets
 * and pets near fog, store the target pet and take the hint from a buff or an event. The string
 * overload then creates a label at the pet's converted position, raises it 60 units over 0.3
 * seconds and destroys it 1.3 seconds later.
 */
using UnityEngine;

public class StrengthenState
{
    AbstractPet target;

    UILabel label;

    string hint;
    public StrengthenState()
    {
    }
    public void Enter(AbstractPet pet,StructBuff buff)
    {
        if (pet.mAttribute.isStateInvisible || pet.isAroundFog)
            return;

        target = pet;

        hint = buff.buffCharactorHint;

        Enter(hint);
    }

    public void Enter(Pet pet,EventAttribute e)
    {
        if (pet.mAttribute.isStateInvisible || pet.isAroundFog)
            return;

        target = pet;

        hint = e.character_hint;

        Enter(hint);
    }

    private UILabel createLabel()
    {
        string path = "BuffStrengthen";
        GameObject go = ResourceCenter.createUI(path, (Transform)null);
        go.name = "Strengthen";

        return go.GetComponent<UILabel>();
    }
    /// <summary>
    /// Calling this overload directly needs target to have been set by an earlier pet overload. An
    /// empty hint or a missing GameUIController produces no label.
    /// </summary>
    public void Enter(string _hint)
    {
        if (string.IsNullOrEmpty(_hint))
        {
            return;
        }

        if (GameUIController.instance == null)
        {
            return;
        }

        label = createLabel();
        label.text = _hint;
        label.transform.localPosition = Physics3D.worldToNGUI(target.cacheTransform.localPosition);

        anim();
    }

    private void anim()
    {
        float time = 0.3f;
        Vector3 toPos = Physics3D.worldToNGUI(target.cacheTransform.localPosition);
        Animation3D.create(
            label.transform,
            toPos,
            toPos + new Vector3(0, 60, 0),
            time);

        label.gameObject.AddComponent<DestroySelf>().delTime = time+1f;
        
    }
}
