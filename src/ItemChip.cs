/// <summary>
/// One album entry: Status 1 for an item held, 0 for one not held; the album turns 1 and 2 into each other.
/// </summary>
public class ItemChip
{
	public string ItemName;
	public int Status;
}
