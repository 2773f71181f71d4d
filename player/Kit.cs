using UnityEngine;

public static class Kit
{
	public static void Build ()
	{
	}
}
