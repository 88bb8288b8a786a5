/*
 * Converts between screen, world and NGUI coordinates through the main camera, and raycasts from
 * touch points. worldToNGUI measures the screen point from the screen centre and scales it by
 * NGUIWidth and NGUIHeight. Those are read once from the UIRoot above the object tagged
 * UICameraMain and then cached. Methods that need Camera.main fall back to null or to their input
 * when it is missing.
 */
using UnityEngine;
using System.Collections.Generic;

public class Physics3D : GameBase {
	private static GameObject m_UICameraObj;
	private static float m_nguiWidth = -1;
	private static float m_nguiHeight = -1;

	public static GameObject touchingObject (Vector3 touchPoint)
	{
		if(!Camera.main)	return null;
		GameObject findObj = null;
		Ray ray = Camera.main.ScreenPointToRay (touchPoint);
		RaycastHit hit;
		// Physics.Raycast reports the nearest hit, so the closest collider wins.
		if (Physics.Raycast (ray,out hit)) {
			findObj = hit.collider.gameObject;
	    }
		return findObj;
	}

	public static List<GameObject> touchingObjects (Vector3 touchPoint)
	{
		if(!Camera.main)	return null;
		List<GameObject> findObjs = new List<GameObject>();
		Ray ray = Camera.main.ScreenPointToRay (touchPoint);
		RaycastHit[] hits;
		hits = Physics.RaycastAll(ray);
		foreach (RaycastHit hit in hits) {
			GameObject findObj = hit.collider.gameObject;
			findObjs.Add (findObj);
		}
		return findObjs;
	}

	public static Vector3 screenToWorld (Vector3 touchPoint)
	{
		if(!Camera.main)	return touchPoint;
		Vector3 point = Vector3.zero;
		Ray ray = Camera.main.ScreenPointToRay (touchPoint);
		RaycastHit[] hits;
		// Returns Vector3.zero when no hit collider is named screenToWorld.
		hits = Physics.RaycastAll(ray);
		foreach (RaycastHit hit in hits) {
			string name = hit.collider.name;
			if(name == "screenToWorld"){
				point = hit.point;
				break;
			}
		}
		return point;
	}

	public static Vector3 worldToScreen (Vector3 point)
	{
		if(!Camera.main)	return point;
		Vector3 screenPoint = point;
		screenPoint = Camera.main.WorldToScreenPoint (point);
		return screenPoint;
	}

	public static Vector3 worldToNGUI (Vector3 point)
	{
		return worldToNGUIModify(point);
	}

	private Vector3 worldToNGUI_version1_1 (Vector3 point)
	{
		Vector3 converPoint = point;
		Vector3 screenPoint = worldToScreen (point);
		float x = screenPoint.x - Screen.width * 0.5F;
		float y = screenPoint.y - Screen.height * 0.5F;
		float z = 0F;
		converPoint = new Vector3 (x, y, z);
		return converPoint;
	}

	private static Vector3 worldToNGUIModify (Vector3 worldPoint)
	{
		if(!Camera.main)return worldPoint;
		Vector3 screenPoint = Camera.main.WorldToScreenPoint (worldPoint);
		// Example: on a 1920x1080 screen with an NGUI height of 640, the width is about 1137.8; a
		// screen x of 1460 becomes 500, then 500*1137.8/1920, about 296.
		float x = screenPoint.x  - Screen.width * 0.5F;
		float y = screenPoint.y - Screen.height * 0.5F;
		
		x = x * Physics3D.NGUIWidth / Screen.width;
		y = y * NGUIHeight / (float)Screen.height;
		float z = 0F;
		
		Vector3 point = new Vector3 (x, y, z);
		return point;
	}

	public static GameObject UICameraObj {
		get {
			if (m_UICameraObj == null) {
				// Looked up once and cached; if the result is null, the lookup is repeated on the
				// next access.
				m_UICameraObj = GameObject.FindWithTag ("UICameraMain");
			}
			return m_UICameraObj;
		}
	}

	public static float NGUIWidth{
		get{
			// -1 marks a value not yet computed; the width keeps the screen's aspect ratio at the
			// NGUI height.
			if(m_nguiWidth==-1)
				m_nguiWidth = (float)Screen.width * NGUIHeight / (float)Screen.height;
			return m_nguiWidth;
		}
	}
	
	public static float NGUIHeight{
		get{
			if(m_nguiHeight==-1)
				m_nguiHeight = UICameraObj.transform.parent.GetComponent<UIRoot>().activeHeight;
			return m_nguiHeight;
		}
	}
}
