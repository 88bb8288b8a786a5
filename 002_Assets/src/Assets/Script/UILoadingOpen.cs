/*
 * Opens the loading gate. Open slides the top and bottom halves 1420 units apart over 0.5 s. Once
 * that time has passed, release frees this whole object through MemoryManager.
 */
using UnityEngine;

public class UILoadingOpen : MonoBehaviour
{
    public GameObject top;//大门上面
    public GameObject bottom;//大门下面

    public GameObject chilun;//齿轮

    public GameObject YellowQuan;//大圆圈
    
    public GameObject neichilun;//内齿轮
    
    public GameObject centen;//中间自转

    public GameObject loadingRes;//加载进度提示

	// Use this for initialization
	void Start () {

	}
	
    public void Open()
    {
       TweenPosition.Begin(top, 0.5f, new Vector3(0, 1420f, 0));
	   TweenPosition.Begin(bottom, 0.5f, new Vector3(0, -1420f, 0));
	   Invoke("release",0.5f);
	}
	public void release() {
        MemoryManager.release(gameObject, true);

	}

}
