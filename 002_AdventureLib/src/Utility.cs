namespace AdventureLib.Utility
{
	// Imported by game files; the library keeps no helpers here yet.
	internal static class Namespace
	{
	}
}
