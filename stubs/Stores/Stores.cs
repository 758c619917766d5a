// Stand-in for an outside library of unknown origin imported as `using Stores;`: the game uses none of
// its members; one internal type makes the namespace exist.
namespace Stores
{
	internal static class NamespaceMarker
	{
	}
}
