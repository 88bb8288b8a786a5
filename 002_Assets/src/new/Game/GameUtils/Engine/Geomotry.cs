using UnityEngine;

public class Geomotry : MonoBehaviour {
	private const float L = 1.25F;
	/*Point1 (X1,Y1)   Point2 (X2,Y2)  
	 * 
	 *  LPoint(X3,Y3)
	 * 
	 X3=X1+ (L - Y1)*(X2 - X1)/(Y2 - Y1) 
     Y3=L 
 
	 */
	public static Vector3 intersection(Vector3 p1, Vector3 p2){
		// Point on the line p1→p2 where y equals L. For example, (0,0,0) and (2,2.5,4) give
		// (1,1.25,2). Requires p1.y != p2.y.
		float x = p1.x + (L - p1.y) / (p2.y - p1.y) * (p2.x - p1.x);
		float y = L;
		float z = p1.z + (L - p1.y) / (p2.y - p1.y) * (p2.z - p1.z);
		return new Vector3 (x, y, z);
	}
}
