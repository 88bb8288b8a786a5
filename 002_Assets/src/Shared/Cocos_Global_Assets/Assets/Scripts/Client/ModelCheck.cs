/*
 * Sets up a model for display in the UI and lets the player spin it about the vertical axis by
 * dragging. Start puts it on layer 5 and attaches a collider and a press listener. It also sizes
 * the model by IsLittle and From. A press sets turnAround, and Update then rotates the model with
 * horizontal mouse movement until the button is released.
 */
using UnityEngine;

public class ModelCheck : GameBase
{
    public bool IsLittle;										//是否是模型缩小#
	public int From;
    bool turnAround;															//旋转
	//支持拖动 
	bool StartMoveflg = false;
	Vector3 StartMoveV3;
    void Start()
    {
        NGUITools.SetLayer(gameObject, 5);

        BoxCollider boxcoll = GameBase.sim.safeGetCompontent<BoxCollider>(transform);
        if (Application.loadedLevelName != "Login")
        {
			sim.addCompontent<UIWidget>(transform).depth = 10;
        }
        if (!IsLittle)
        {

            boxcoll.size = Vector3.one * 0.3f; ;
            // The 0.3 collider size is in local units, so the 5000x scale enlarges it too;
            // full-size models are also turned 180 degrees about Y.
            transform.localScale = 5000 * Vector3.one;
			
            transform.localEulerAngles = new Vector3(0, 180, 0);



        }
       else
        {
			// Small models get a custom collider only when From is 1; otherwise the collider keeps
			// its current size and center.
			if(From == 1){
            boxcoll.size = Vector3.one * 0.05f;
            boxcoll.center = new Vector3(0, 0.022f,0);
			}			
        }
	 
        UIEventListener eventListener = GameBase.sim.safeGetCompontent<UIEventListener>(transform);
        eventListener.onPress = PressEventHandle;		

    }
    void PressEventHandle(GameObject pt, bool press)
    {
        if(press)
        {
            turnAround = true;        
        }       
	}
  void Update()
    {



        if (turnAround)
        {
				//支持拖动
				if (Input.GetMouseButtonDown(0))
				{
					StartMoveflg = false;
					StartMoveV3 = Input.mousePosition;
					StartMoveflg = true;
				}
				// Releasing the button clears turnAround, so the model must be pressed again
				// before it can rotate.
				if (Input.GetMouseButtonUp(0))
				{
					StartMoveflg = false;
					turnAround = false;	
				}
	
				if (StartMoveflg)
				{

				    // The target yaw moves 2 degrees per pixel, and a leftward drag increases it:
				    // 10 pixels left adds 20 degrees. StartMoveV3 is reset each frame, so each
				    // step uses only that frame's movement.
				    Vector3 eulerAngles4 = new Vector3(0, transform.localEulerAngles.y + (StartMoveV3.x - Input.mousePosition.x) * 2, 0);
         				transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, eulerAngles4, Time.deltaTime*20);
						StartMoveV3 = Input.mousePosition;
					}
        }
    }   
}
