/*
 * Small setters that write texture offset, scale, alpha and the _Light and _Color shader
 * properties on this object's renderer material.
 */
using UnityEngine;

public class UVBasic : GameBase {
	protected void setOffset(Vector2 offset){
		renderer.material.mainTextureOffset = offset;
	}
	protected void setScale(Vector2 scale){
		renderer.material.mainTextureScale = scale;
	}
	protected void setAlpha(float alpha){
		// Only the alpha channel changes; the red, green and blue values are read back and kept.
		Color co = gameObject.renderer.material.color;
		co.a = alpha;
		renderer.material.color = co;
	}

	protected void setMainTextureOffset(Vector2 offset){
		renderer.material.SetTextureOffset("_MainTex",offset);
	}

	protected void setLight(float light){
		renderer.material.SetFloat ("_Light",light);
	}

	protected void setColor(Color color){
		renderer.material.SetColor ("_Color",color);
	}
}
