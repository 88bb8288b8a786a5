using UnityEngine;

public class SkipSkill : MonoBehaviour
{
	public CloseUp co;
	public UIEventListener SkipBtn;
	
	void Start()
	{
		SkipBtn.onDoubleClick = onClick;
	}
	
	void onClick(GameObject o)
	{
		if(co != null)
		{
			co.GetComponent<CloseUp>().release();;
		}
		Destroy(gameObject);
	}
}
