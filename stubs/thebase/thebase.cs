// Stand-in for an outside library of unknown origin imported as `using thebase;`: the game uses none of
// its members; one internal type makes the namespace exist.
namespace thebase
{
	internal static class NamespaceMarker
	{
	}
}
