/// <summary>
/// Drop record for a monster with string fields; ifDrop is true only when itemID is non-null,
/// non-empty and not "0" and dropCount is not "0", so itemID "12" with dropCount "3" drops.
/// </summary>
public class DropInformation
{
	public string monsterID;
	public string itemID;
	public string dropCount;

	public DropInformation()
	{
	}
	
	public SystemStruct.ResourceType resource
	{
		get
		{
			return HashCenter.resource( itemID );
		}
	}

	public bool ifDrop()
	{
		if (itemID != null && itemID != string.Empty && itemID != "0" && dropCount != "0")
		{
			return true;
		}
		return false;
	}

}
