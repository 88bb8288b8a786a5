/*
 * Moves one pet model around a four-slot lineup. Move steps currnetindex one slot forward or back
 * with wraparound, then tweens position and rotation over 0.25 s to that slot's preset. Slot 0 is
 * the front slot, where the model is scaled up, set to animator state 0 and drawn at full colour.
 * Any other slot scales it down and dims it to half grey.
 */
using UnityEngine;

public class MainPetMove : MonoBehaviour {
    public Vector3[] allpetpos = new Vector3[4];
    public Quaternion[] allpetquaternion = new Quaternion[4];
    /// <summary>
    /// Slot index into both preset arrays. It must stay below teamallcount, and teamallcount must
    /// not exceed the arrays' length.
    /// </summary>
    public int currnetindex;
    public int teamallcount;

    public string PetAutoID  ;
	// Use this for initialization
	void Start () {
	 

	}

    /// <summary>
    /// A direction of 1 steps forward and any other value steps back. With teamallcount 4, forward
    /// from 3 wraps to 0 and back from 0 wraps to 3.
    /// </summary>
    public void Move(int direction)
    {      

           if (direction == 1)//向前
            {
                currnetindex ++;
                 if(currnetindex == this.teamallcount)
                  {
                   currnetindex = 0;
                  } 
            }
            else //向后
            {
                currnetindex --;
                if (currnetindex < 0)
                {
                    currnetindex = this.teamallcount -1;
                }
            }
            Debug.Log(currnetindex);
            TweenPosition.Begin(this.gameObject,0.25f,allpetpos[currnetindex]);
            TweenRotation.Begin(this.gameObject,0.25f,allpetquaternion[currnetindex]); 

            if (currnetindex == 0)
            {

                TweenScale.Begin(this.gameObject, 0.25f, new Vector3(5200f, 5200f, 5200f));
                this.gameObject.GetComponent<Animator>().SetInteger("state",0);
                foreach (Renderer r in this.gameObject.GetComponentsInChildren<Renderer>()) {
                    r.material.shader = Shader.Find("Unlit/Transparent Cutout 2");
                    r.material.SetColor("_Color", new Color(1,1,1));
                }
                

            }
            else {
                // Slot 2 gets the smallest scale; slots 1 and 3 share the middle one.
                if (currnetindex == 2)
                {
                    TweenScale.Begin(this.gameObject, 0.25f, new Vector3(2800f,2800f,2800f));                     
                }
                else {
                     TweenScale.Begin(this.gameObject, 0.25f, new Vector3(3500f, 3500f, 3500f)); 
                }
                 this.gameObject.GetComponent<Animator>().SetInteger("state", -1);
                 foreach (Renderer r in this.gameObject.GetComponentsInChildren<Renderer>()) {
                     r.material.shader = Shader.Find("Unlit/Transparent Cutout 2");
                     r.material.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f));
                 }
            }
    }
}
