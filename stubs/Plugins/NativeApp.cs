// Stand-in for the phone app around the game (see README): NativeMethods hands each call to it,
// and it prints the call as the app would receive it.
using System;

public static class NativeApp
{
	public static void Call (string name, params object[] args)
	{
		Console.WriteLine ("native: " + name + (args.Length > 0 ? " " + string.Join (" ", args) : ""));
	}
}
