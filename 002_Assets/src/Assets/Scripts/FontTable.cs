using UnityEngine;

/// <summary>
/// Stores itself as the static instance in Start; Number reads fonts 9 and 10 from it.
/// </summary>
public class FontTable : GameBase
{
	public static FontTable instance;
	public UIFont[] fonts;

	public FontTable()
	{
	}

	void Start()
	{
		instance = this;
	}
}
