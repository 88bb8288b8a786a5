/*
 * Brings a pet onto the board. Enter stores the pet and schedules appear one frame later. appear
 * shows the pet unless it is state-invisible and spawns smoke. It then moves the pet forward by
 * the offset over 0.28 seconds, and when that timer fires, moves it to its grid position over
 * another 0.28 seconds.
 */
using UnityEngine;

public class PetAdmissionState : AbstractState
{
    private Pet pet;
    private Vector3 admissionOffset = new Vector3(0.0f,0f,0.744f);
    public PetAdmissionState()
    {
    }

    public override void Enter(AbstractPet p)
    {
        pet = p as Pet;
        AppTimer.Call(new IAppTimerHandle.voidDelegate(appear), Time.deltaTime);//开始下一帧
    }

    private void appear()
    {
        if (!pet.mAttribute.isStateInvisible)
            pet.visible();

        showSmoke();
        admission1();
    }
    
    private void admission1()
    {
        Animation3D.create(pet.transform, pet.transform.localPosition, pet.transform.localPosition + admissionOffset, 0.28f);
        AppTimer.Call(new IAppTimerHandle.voidDelegate(admission2),0.28f);
    }

    private void admission2()
    {
        Animation3D.create(pet.transform, pet.transform.localPosition, pet.grid.mAttribute.position, 0.28f);
    }

    private void showSmoke()
    {
        // Smoke is skipped for an opponent pet near fog and for a state-invisible pet.
        if (pet.isAroundFog && pet.isOpponentPet())
        {
            return;
        }
        if (pet.mAttribute.isStateInvisible)
            return;

        GameObject  go = ResourceCenter.create("fx_012");
        go.transform.localPosition = pet.grid.mAttribute.position;
    }
}
