using UnityEngine;

/// <summary>
/// Factory for UI text objects: each method instantiates a UI prefab with no parent, renames it and
/// resets its scale to one; create returns the UILabel component and createComboPower returns the
/// GameObject.
/// </summary>
public class Label
{
	public Label()
	{
	}
	
	public static UILabel create( string str )
	{
		GameObject label = ResourceCenter.createUI( "normalNumber", (Transform)null );
        label.name = "Label";
		label.transform.localScale = Vector3.one;

		

		return label.GetComponent<UILabel>();
	}
	
	
	public static GameObject createComboPower( string str )
	{
		GameObject label = ResourceCenter.createUI( "comboPower", (Transform)null );
        label.name = "combopower";
		label.transform.localScale = Vector3.one;
		return label;
	}
	
	
}
